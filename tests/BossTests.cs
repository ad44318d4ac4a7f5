/*
 * Drives the boss fight through the shared scene helpers and checks what the portal switches on
 * and off, the portal light's flicker, and the boss's rings, homing projectile and shockwave.
 * Timing is probed with waits on both sides of each expected moment, such as 8.9 and then 0.2 more
 * seconds around the first attack at nine.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BossTests : SceneTest
{
    private int projectiles()
    {
        return Engine.objects.Count(o => o.name == "Ring(Clone)" || o.name == "Homing(Clone)");
    }

    [Fact]
    public void thePortalStartsTheBossFight()
    {
        interactWith("Priester");
        interactWith("Glocken");
        run("touch Fischer");
        press("Interact");
        Assert.True(v.questText.activeSelf && v.dialogueBox.activeSelf && v.prompt.activeSelf);
        run("touch Portal");
        Assert.Equal(v.get("PlayerBossSpawn").transform.position, v.player.transform.position);
        Assert.False(v.get<AudioSource>("Music_Village").isPlaying || v.get<AudioSource>("Atmo_Village").isPlaying);
        Assert.True(v.get<AudioSource>("Music_Boss_Fight_Start").isPlaying);
        Assert.False(v.questText.activeSelf || v.dialogueBox.activeSelf || v.prompt.activeSelf);
        Assert.False(v.get("Sword").activeSelf || v.get("Shield").activeSelf);
        Assert.Equal(2f, v.mainLight.intensity);
        Assert.Equal(0.6f, v.get<Light>("RimLight").intensity);
        Assert.Equal(0.5f, v.bossArmor.value);
        Assert.True(v.get("BossUI").activeSelf);
        Assert.False(v.get("Inventar").activeSelf);
        // The loop track is expected to start between 11.9 and 12.1 seconds after the portal, and
        // not before.
        run("wait 11.9");
        Assert.False(v.get<AudioSource>("Music_Boss_Fight_Loop").isPlaying);
        run("wait 0.2");
        Assert.True(v.get<AudioSource>("Music_Boss_Fight_Loop").isPlaying);
    }

    [Fact]
    public void thePortalLightFlickersSmoothlyBetweenItsIntensities()
    {
        interactWith("Priester");
        interactWith("Glocken");
        Light light = v.get<Light>("PortalLight");
        float last = light.intensity;
        float lowest = 1;
        float highest = 0;
        // 250 steps of 0.02 seconds sample five seconds; each step must stay in 0.25..0.5 and move
        // by at most 0.02, and the spread check after the loop proves the light moved at all.
        for (int frame = 0; frame < 250; frame++)
        {
            run("wait 0.02");
            Assert.InRange(light.intensity, 0.25f, 0.5f);
            Assert.InRange(light.intensity - last, -0.02f, 0.02f);
            last = light.intensity;
            lowest = System.Math.Min(lowest, last);
            highest = System.Math.Max(highest, last);
        }
        Assert.True(highest - lowest > 0.02f);
    }

    [Fact]
    public void theBossAttacksNineSecondsAfterTheFightStarts()
    {
        fightWithInfinity();
        run("wait 8.9");
        Assert.Equal(0, projectiles());
        run("wait 0.2");
        // Either a ring attack of 16 projectiles or a single homing projectile is accepted, since
        // the test does not fix which one the boss picks.
        Assert.True(projectiles() == 16 || projectiles() == 1);
        GameObject ring = waitFor("Ring(Clone)");
        Vector3 start = ring.transform.position;
        run("wait 0.5");
        Assert.True((ring.transform.position - v.get("Boss").transform.position).magnitude > (start - v.get("Boss").transform.position).magnitude);
        run("touch Ring(Clone)");
        Assert.Equal(90, playerHealth.getCurrentHealth());
        // ring still holds its reference after destruction, so Assert.Null would fail; the Object
        // == operator reports a destroyed object as null.
        Assert.True(ring == null);
    }

    [Fact]
    public void theHomingProjectileRisesThenSeeksThePlayerAndHurtsOrLandsOnTheGround()
    {
        fightWithInfinity();
        GameObject homing = waitFor("Homing(Clone)");
        float y = homing.transform.position.y;
        run("wait 0.5");
        Assert.True(homing.transform.position.y > y);
        run("wait 1");
        Assert.True(homing.GetComponent<Rigidbody>().velocity.z < 0);
        run("touch Homing(Clone)");
        Assert.Equal(90, playerHealth.getCurrentHealth());
        Assert.True(homing == null);

        homing = waitFor("Homing(Clone)");
        // Landing on Boden is expected to remove the projectile between 0.9 and 1.1 seconds later
        // rather than at once.
        run("touch Homing(Clone) Boden", "wait 0.9");
        Assert.False(homing == null);
        run("wait 0.2");
        Assert.True(homing == null);
    }

    [Fact]
    public void theSpecialAttackSendsAShockwaveAfterItsAnimation()
    {
        fightWithInfinity();
        Animator animator = v.get<Animator>("Boss");
        // Polls in 0.02-second steps until the boss animator gets the special trigger, so the
        // waits below are timed from that moment.
        while (!animator.triggers.Contains("special"))
        {
            run("wait 0.02");
        }
        run("wait 1.8");
        Assert.Null(Engine.objects.Find(o => o.name == "Shockwave(Clone)"));
        GameObject shockwave = waitFor("Shockwave(Clone)", 0.2f);
        Assert.Equal(v.get("Boss").transform.position, shockwave.transform.position);
        run("touch Shockwave(Clone)");
        Assert.Equal(70, playerHealth.getCurrentHealth());
        run("wait 5");
        Assert.False(shockwave == null);
        // About five seconds after the touch, the shockwave has grown to an x scale of 17 to 18;
        // 0.4 seconds later it is gone.
        Assert.InRange(shockwave.transform.localScale.x, 17, 18);
        run("wait 0.4");
        Assert.True(shockwave == null);
    }

    [Fact]
    public void theBossDoesNotAttackOutsideTheFight()
    {
        // Without the portal there is no fight, so twelve seconds, past the first attack at nine,
        // should bring no projectiles.
        run("wait 12");
        Assert.Equal(0, projectiles());
    }
}
