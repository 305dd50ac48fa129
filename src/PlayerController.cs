using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PlayerController : MonoBehaviour
{
    public float speed;
    public float turnSpeed;
    public Transform leaderTransform;
    public Text scoreText;
    public Text gameOverText;
    public Text detailText;
    public int delay;
    private float distance;
    private float timeScore;
    private bool landing;
    private bool onGround;
    private bool die;
    private int dieTriggerHash;
    private int landingBoolHash;
    private int flyingBoolHash;
    private Animator animator;
    private Rigidbody rigidbody;
    // true as default since scene starts with player flying
    private bool flying = true;
    // Start is called before the first frame update
    void Start()
    {
        flying = true;
        animator = gameObject.GetComponent<Animator>();
        rigidbody = gameObject.GetComponent<Rigidbody>();
        distance = Vector3.Distance(transform.position, leaderTransform.position);
        dieTriggerHash = Animator.StringToHash("die");
        landingBoolHash = Animator.StringToHash("landing");
        flyingBoolHash = Animator.StringToHash("flying");
        timeScore = 0;
        gameOverText.enabled = false;
        detailText.enabled = false;
    }

    // FixedUpdate is called once per physics step
    void FixedUpdate()
    {
        // Retrieve player input
        float xMove = Input.GetAxis("Horizontal");
        float yMove = Input.GetAxis("Vertical");
        // if player currently flying
        if (flying)
        {

            // freeze current flying position if not moving
            if (yMove == 0)
            {
                // Holding the clip at 0.3 with speed 0 keeps one fixed wing pose while there is no
                // forward input.
                animator.speed = 0;
                animator.Play("fly", 0, 0.3f);
            }
            else
            {
                animator.speed = 1;
            }
            // update time, formatted without decimal places 
            timeScore += Time.deltaTime;
            // Floor drops the fraction, so 12.7 seconds shows as "Score: 12".
            scoreText.text = "Score: " + Mathf.Floor(timeScore);
        }

        if (!flying) return;
        // apply transformations to player
        transform.Rotate(Vector3.up, Time.deltaTime * xMove * turnSpeed);
        // Speed changes by yMove per second. Full input adds or removes 1 per second, and holding
        // back can take it below zero, moving the bird backward.
        speed = speed + yMove * Time.deltaTime;
        transform.Translate(Vector3.forward * Time.deltaTime * speed);

        // Trigger landing sequence after distance
        distance = Vector3.Distance(transform.position, leaderTransform.position);
        // Land clears flying, so this runs only once. Without the check, every physics step would
        // start another reload.
        if (distance > 20 && flying)
        {
            Land();
        }
    }
    void OnTriggerEnter(Collider col)
    {
        // Both birds die. The message goes to the leader's own Die.
        if (col.tag == "lb_bird")
        {
            Die();
            col.gameObject.SendMessage("Die");
        }
        else if (col.tag == "terrain")
        {
            // Gravity off, a 5 unit lift and frozen position keep the falling bird resting above
            // the terrain until the reload.
            rigidbody.useGravity = false;
            transform.position = new Vector3(transform.position.x, transform.position.y + 5, transform.position.z);
            rigidbody.constraints = RigidbodyConstraints.FreezePosition;
        }
    }
    void Die()
    {
        animator.SetTrigger(dieTriggerHash);
        animator.applyRootMotion = false;
        die = true;
        onGround = false;
        flying = false;
        landing = false;
        GetComponent<Collider>().isTrigger = false;
        GetComponent<Rigidbody>().isKinematic = false;
        GetComponent<Rigidbody>().useGravity = true;
        detailText.text = "You hit the leader";
        detailText.enabled = true;
        // show game over text
        gameOverText.enabled = true;
        // reload current scene
        int sceneIndex = SceneManager.GetActiveScene().buildIndex;
        // delay is in seconds. Land waits 2 more to let the fall play out.
        StartCoroutine(LoadSceneAfterDelay(delay, sceneIndex));
    }
    void Land()
    {
        // Prevent player from controlling bird
        flying = false;
        landing = true;
        animator.SetBool(landingBoolHash, true);
        animator.SetBool(flyingBoolHash, false);
        // activate back on fall
        detailText.text = "You lost your flock leader";
        rigidbody.useGravity = true;
        // enable game over text
        gameOverText.enabled = true;
        detailText.enabled = true;
        // reload current scene
        int sceneIndex = SceneManager.GetActiveScene().buildIndex;
        StartCoroutine(LoadSceneAfterDelay(delay + 2, sceneIndex));
        // continue playing landing animation to simulate bird gracefully falling
        animator.Play("landing");
    }
    IEnumerator LoadSceneAfterDelay(float delay, int sceneID)
    {
        yield return new WaitForSeconds(delay);
        // Reloading the scene resets all state through Start.
        SceneManager.LoadScene(sceneID);
    }
}
