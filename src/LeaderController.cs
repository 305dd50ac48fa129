/*
 * Moves the leader forward at a constant speed every frame and turns it to a random heading about
 * every ten seconds. Die stops this movement and hands the body to physics so it falls. Die has no
 * caller here and can be invoked by name, for example through SendMessage.
 */
using UnityEngine;

public class LeaderController : MonoBehaviour
{
    private Vector3 target;
    private float ellapsedTime;
    public float speed;
    private Animator animator;
    private Rigidbody rigidbody;
    private bool landing;
    private bool onGround;
    private bool die;
    private int dieTriggerHash;
    private bool flying = true;
    // Start is called before the first frame update
    void Start()
    {
        animator = gameObject.GetComponent<Animator>();
        rigidbody = gameObject.GetComponent<Rigidbody>();
        dieTriggerHash = Animator.StringToHash("die");
    }

    // Update is called once per frame
    void Update()
    {
        if(die) return;
        if(ellapsedTime > 10)
        {
            // The int overload of Random.Range excludes its upper bound, so the turn is a whole
            // number of degrees from -45 to 44.
            transform.Rotate(Vector3.up, Random.Range(-45, 45));
            ellapsedTime = 0;
        }
        // Scaling by deltaTime makes speed a distance in units per second, whatever the frame
        // rate.
        transform.Translate(Vector3.forward * Time.deltaTime * speed);
        ellapsedTime += Time.deltaTime;
    }
    void Die()
    {
        animator.SetTrigger(dieTriggerHash);
        animator.applyRootMotion = false;
        die = true;
        onGround = false;
        flying = false;
        landing = false;
        // With a solid collider and a non-kinematic rigidbody under gravity, the body falls and
        // comes to rest on other colliders instead of passing through them.
        GetComponent<Collider>().isTrigger = false;
        GetComponent<Rigidbody>().isKinematic = false;
        GetComponent<Rigidbody>().useGravity = true;
    }
}
