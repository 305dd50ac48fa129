/*
 * Runs the example scene through Program's own BuildScene, Hold and Hit and checks flight, score,
 * game over and reload. xUnit builds a new instance for each test, so the constructor rebuilds the
 * birds and terrain every time, while Time.time and Input.axes are static and carry over between
 * tests. Reload tests tell a rebuild apart by comparing Program.Player references.
 */
using System;
using UnityEngine;
using Xunit;

// Each test drives the example's own scene, steps and contacts.
public class GameTests
{
    private readonly PlayerController player;
    private readonly Rigidbody body;

    public GameTests()
    {
        // player and body are read after this rebuild, so a later reload leaves them pointing at
        // the old Player.
        Program.BuildScene();
        player = Program.Player.GetComponent<PlayerController>();
        body = Program.Player.GetComponent<Rigidbody>();
    }

    [Fact]
    public void LeaderFliesAheadAndTurnsOnceAfterTenSeconds()
    {
        float angle = 0;
        // A fresh leader may turn by zero degrees, so up to five scenes are tried until a nonzero
        // heading shows.
        for (int round = 0; round < 5 && angle == 0; round++)
        {
            Program.BuildScene();
            var leader = Program.Leader.transform;
            Program.Hold(0, 0, 10);
            // The leader starts at z 5 and flies 3 per second: 5 + 3 × 10 = 35.
            Assert.Equal(35, leader.position.z, 2);
            Program.Hold(0, 0, 0.1f);
            var from = leader.position;
            Program.Hold(0, 0, 5);
            angle = MathF.Atan2(leader.position.x - from.x, leader.position.z - from.z) * 180 / MathF.PI;
        }
        Assert.NotEqual(0, angle);
        Assert.InRange(MathF.Round(angle, 1), -45, 44);
    }

    [Fact]
    public void PlayerHoldsFlyPoseWithoutInputAndSpeedsUpAndTurnsWithIt()
    {
        var animator = Program.Player.GetComponent<Animator>();
        Program.Hold(0, 0, 1);
        Assert.Equal(("fly", 0.3f, 0f), (animator.state, animator.time, animator.speed));
        Program.Hold(0, 1, 1);
        // One second of full forward input raises speed from 3 to 4.
        Assert.Equal((1f, 4f), (animator.speed, MathF.Round(player.speed, 3)));
        // At turnSpeed 90, one second of full turn input points the bird along x, so the next
        // second leaves z unchanged.
        Program.Hold(1, 0, 1);
        var from = Program.Player.transform.position;
        Program.Hold(0, 0, 1);
        Assert.Equal(from.z, Program.Player.transform.position.z, 2);
    }

    [Fact]
    public void ScoreCountsWholeSecondsOfFlight()
    {
        Program.Hold(0, 0, 2.5f);
        Assert.Equal("Score: 2", player.scoreText.text);
    }

    [Fact]
    public void LosingTheLeaderLandsAndReloadsAfterDelayPlusTwo()
    {
        var round = Program.Player;
        Program.Hold(0, -1, 5.6f);
        Assert.True(player.gameOverText.enabled && body.useGravity);
        Assert.Equal("You lost your flock leader", player.detailText.text);
        Assert.True(round.GetComponent<Animator>().parameters[Animator.StringToHash("landing")]);
        // With delay 3, the reload comes 5 s after the loss, which falls inside the 5.6 s hold;
        // the 4.7 s and 0.4 s holds sit on either side of it.
        Program.Hold(0, 0, 4.7f);
        Assert.Equal("Score: 5", player.scoreText.text);
        Assert.Same(round, Program.Player);
        Program.Hold(0, 0, 0.4f);
        var next = Program.Player.GetComponent<PlayerController>();
        Assert.False(next.gameOverText.enabled || next.detailText.enabled);
        Assert.Equal("Score: 0", next.scoreText.text);
    }

    [Fact]
    public void HittingTheLeaderKillsBothBirdsAndReloadsAfterDelay()
    {
        var round = Program.Player;
        Program.Hit("lb_bird");
        Assert.True(player.gameOverText.enabled);
        Assert.Equal("You hit the leader", player.detailText.text);
        Assert.All(new[] { body, Program.Leader.GetComponent<Rigidbody>() },
            bird => Assert.False(bird.GetComponent<Collider>().isTrigger || bird.isKinematic || !bird.useGravity));
        // After the crash, full input for 2.9 s moves neither bird, and the reload at 3 s has not
        // come yet; 0.2 s more passes it.
        Program.Hold(1, 1, 2.9f);
        Assert.Equal((round, 0f, 5f), (Program.Player, round.transform.position.z, Program.Leader.transform.position.z));
        Program.Hold(0, 0, 0.2f);
        Assert.NotSame(round, Program.Player);
    }

    [Fact]
    public void TerrainStopsTheFallAndOtherContactsChangeNothing()
    {
        // Gravity is switched on by hand so the terrain contact has a fall to stop, and the stone
        // contact must leave it on.
        body.useGravity = true;
        Program.Hit("stone");
        Assert.True(body.useGravity && Program.Player.transform.position.y == 0);
        Program.Hit("terrain");
        Assert.Equal((5f, false, RigidbodyConstraints.FreezePosition), (Program.Player.transform.position.y, body.useGravity, body.constraints));
    }
}
