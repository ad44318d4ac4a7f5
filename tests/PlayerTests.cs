/*
 * Drives the player through typed host commands and checks walking, footsteps, gravity, shield
 * blocking, fish healing and the walk-sound event. Each test gets a fresh Host from SceneTest,
 * whose helpers such as earnTheShield, die and interactWith set up the state that the asserts
 * read.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayerTests : SceneTest
{
    [Fact]
    public void walkingFollowsTheCameraWithStepsAndTheRigFollows()
    {
        run("wait 0.1");
        Vector3 start = v.player.transform.position;
        // The player covers about 4 units per second along a view turned 45 degrees, so after one
        // second x and z are each 4 × 0.7071 ≈ 2.83.
        run("hold Vertical", "wait 0.98");
        Vector3 moved = v.player.transform.position - start;
        assertNear(new Vector3(2.83f, 0, 2.83f), moved);
        assertNear(moved.normalized, v.player.transform.forward);
        Assert.True(v.player.GetComponent<Animator>().GetBool("walking"));
        Assert.Equal(v.player.transform.position, v.get("KameraRig").transform.position);
        Assert.Equal(Quaternion.Euler(0, 45, 0) * Vector3.forward, v.get("KameraRig").transform.forward);
        run("wait 4");
        var steps = v.player.GetComponent<AudioSource>().oneShots.Select(c => c.name).ToList();
        Assert.Equal("Schritt1", steps[0]);
        Assert.InRange(steps.Count, 11, 13);
        // Zip pairs each step with the next one, so this fails if the same clip plays twice in a
        // row.
        Assert.DoesNotContain(steps.Zip(steps.Skip(1)), pair => pair.First == pair.Second);
        run("release Vertical");
        Assert.False(v.player.GetComponent<Animator>().GetBool("walking"));
    }

    [Fact]
    public void eachAxisMovesAtMoveSpeedOnTheDiagonalToo()
    {
        run("wait 0.1", "hold -Horizontal", "hold Vertical");
        Vector3 start = v.player.transform.position;
        run("wait 1");
        Vector3 forward = new Vector3(0.7071f, 0, 0.7071f);
        Vector3 right = new Vector3(0.7071f, 0, -0.7071f);
        // The two axes add up without being normalised: (2.83, 0, 2.83) − (2.83, 0, −2.83) = (0,
        // 0, 5.66), which is 4·√2 units in one second.
        assertNear(forward * 4 - right * 4, v.player.transform.position - start);
    }

    [Fact]
    public void gravityPullsThePlayerDownOntoTheGround()
    {
        run("wait 0.1");
        v.player.transform.position = new Vector3(0, 6, 0);
        run("wait 0.02");
        // One frame's fall is the velocity times the frame's 0.02 s, not the whole velocity.
        Assert.InRange(v.player.transform.position.y, 5.9f, 5.99f);
        run("wait 1");
        // The fall stops on the ground, with the player resting at exactly y = 1.
        Assert.Equal(1f, v.player.transform.position.y);
    }

    [Fact]
    public void theShieldHalvesDamageWhileBlockHeldInTheFightAndAnAttackEndsIt()
    {
        earnTheShield();
        run("hold Block");
        Assert.Equal(0, v.armor.value);
        run("release Block");
        die();
        earnTheSword();
        interactWith("Portal");
        Assert.True(v.get("Shield").activeSelf && v.get("Sword").activeSelf);
        run("hold Block");
        Assert.Equal(0.5f, v.armor.value);
        // With armor 0.5 a 20-point hit costs 10, taking health from 100 to 90. Unblocked, the
        // next hit costs the full 20, taking it from 90 to 70.
        playerHealth.takeDamage(20);
        Assert.Equal(90, playerHealth.getCurrentHealth());
        run("release Block");
        Assert.Equal(0, v.armor.value);
        playerHealth.takeDamage(20);
        Assert.Equal(70, playerHealth.getCurrentHealth());
        run("hold Block");
        press("Attack");
        Assert.Equal(0, v.armor.value);
        Assert.False(v.player.GetComponent<Animator>().GetBool("block"));
    }

    [Fact]
    public void theFishHealsOncePerFightUpToAHundred()
    {
        earnTheFish();
        playerHealth.takeDamage(50);
        press("Heal");
        Assert.Equal(50, playerHealth.getCurrentHealth());
        interactWith("Portal");
        // In the fight one heal adds 30, taking health from 50 to 80. A second heal in the same
        // fight changes nothing.
        press("Heal");
        Assert.Equal(80, v.health.value);
        Assert.Equal("FischAus", v.rewardIcons[1].sprite.name);
        press("Heal");
        Assert.Equal(80, playerHealth.getCurrentHealth());
        die();
        earnTheTorch();
        interactWith("Portal");
        playerHealth.takeDamage(10);
        // Healing stops at 100, so a heal after a 10-point hit cannot go above it.
        press("Heal");
        Assert.Equal(100, playerHealth.getCurrentHealth());
    }

    [Fact]
    public void theWalkAnimationEventLogs()
    {
        StringWriter log = new StringWriter();
        TextWriter console = System.Console.Out;
        System.Console.SetOut(log);
        try
        {
            run("event walkSound");
        }
        finally
        {
            // The old writer is restored in finally, so Console output goes back to it even if run
            // throws.
            System.Console.SetOut(console);
        }
        // Splitting by line means only a whole line equal to jetzt counts, not a substring.
        Assert.Contains("jetzt", log.ToString().Split(System.Environment.NewLine));
    }
}
