/*
 * Checks how the player's swings damage the boss: the boss armor value sets how much of a hit
 * lands, the boss's health is back at 100 for the next fight, and its death opens a win screen
 * that fades in. The asserted values fit a hit of 10 scaled by one minus the armor: 1 gives 0, 0.5
 * gives 5 and 0 gives 10.
 */
using UnityEngine;
using Xunit;

public class FightTests : SceneTest
{
    private float bossHealth
    {
        get { return v.bossHealth.value; }
    }

    [Fact]
    public void swingsHitTheBossOnceEachByItsArmorUntilTheWinScreenIsOpaque()
    {
        earnTheSword();
        interactWith("Portal");
        Assert.True(v.get("Sword").activeSelf);
        Assert.Equal(1f, v.bossArmor.value);
        run("touch Boss");
        press("Attack");
        // With armor 1 the swing still plays one of three attack animations but leaves the boss at
        // 100.
        Assert.Contains(v.player.GetComponent<Animator>().triggers[0], new[] { "attack1", "attack2", "attack3" });
        Assert.Equal(100, bossHealth);

        die();
        interactWith("Priester");
        interactWith("Glocken");
        interactWith("Portal");
        Assert.Equal(0.5f, v.bossArmor.value);
        run("wait 2");
        press("Attack");
        Assert.Equal(95, bossHealth);
        run("wait 1");
        press("Attack");
        // A press one second after a landed swing is expected to deal nothing; the next one,
        // another second on, lands again.
        Assert.Equal(95, bossHealth);
        run("wait 1");
        press("Attack");
        Assert.Equal(90, bossHealth);

        // From 5, one landed hit at armor 0.5 takes off the last 5 and kills the boss.
        v.get<BossHealth>("Boss").setCurrentHealth(5);
        run("wait 2");
        press("Attack");
        Assert.Equal(0, bossHealth);
        Assert.True(v.get<Boss>("Boss").bossIsDead);
        Assert.True(v.winScreen.gameObject.activeSelf && v.get("WinText").activeSelf);
        run("wait 1");
        Assert.InRange(v.winScreen.color.a, 0.5f, 0.95f);
        run("wait 0.5");
        Assert.Equal(1f, v.winScreen.color.a);
        run("wait 12");
        // Twelve seconds after the win, no object with a clone name should remain.
        Assert.Empty(Engine.objects.FindAll(o => o.name.EndsWith("(Clone)")));
    }

    [Fact]
    public void bothItemsLetTheFullHitLandOnABossHealedForTheNextFight()
    {
        interactWith("Priester");
        interactWith("Glocken");
        die();
        earnTheSword();
        interactWith("Portal");
        run("touch Boss");
        press("Attack");
        Assert.Equal(95, bossHealth);
        die();
        earnTheTorch();
        interactWith("Portal");
        Assert.Equal(0f, v.bossArmor.value);
        Assert.Equal(100, bossHealth);
        run("wait 2");
        press("Attack");
        Assert.Equal(90, bossHealth);
    }
}
