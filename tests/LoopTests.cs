/*
 * Checks what a death does to the day loop: the counter goes up, player stats, quests, pickups and
 * interactables return to their start states while reward icons stay, and the scene fades back to
 * the village. From the fifth loop on, each day is expected to start in boss mode at the boss
 * spawn.
 */
using UnityEngine;
using Xunit;

public class LoopTests : SceneTest
{
    private Gamemanager gamemanager
    {
        get { return v.get<Gamemanager>("Gamemanager"); }
    }

    [Fact]
    public void dyingInTheFightStartsTheNextDayWithTheWorldReset()
    {
        run("wait 1.5");
        // startBossMode allows a null entry in BossModeStartGOOff, so ending boss mode must too.
        gamemanager.BossModeStartGOOff = new[] { v.get("Inventar"), null };
        earnTheFish();
        interactWith("Portal");
        // 40 damage, then a 0.5 block, then 1000 damage: the fatal hit lands with a block set, so
        // the reset must clear health back to 100 and the armor bar to 0.
        playerHealth.takeDamage(40);
        playerHealth.setCurrentDamageBlock(0.5f);
        playerHealth.takeDamage(1000);
        run("wait 0.1");
        Assert.Equal(1, gamemanager.getCurrentLoop());
        Assert.Equal(100, v.health.value);
        Assert.Equal(0, v.armor.value);
        Assert.False(gamemanager.getBossModeOn());
        Assert.False(v.portal.activeSelf || v.get("BossUI").activeSelf);
        Assert.True(v.get("Inventar").activeSelf);
        // Just after the death the fade is on and nearly opaque; two seconds later it is off and
        // the village music is back.
        Assert.True(v.fade.enabled && v.fade.color.a > 0.9f);
        Assert.Equal(v.get("PlayerSpawn").transform.position, v.player.transform.position);
        Assert.False(v.get<NPCDialogueTrigger>("Fischer").getFinishedQuest());
        Assert.True(v.get("Muenze").GetComponentInChildren<PickupQuestItems>().gameObject.activeSelf);
        Assert.False(v.get("VollerEimer").GetComponentInChildren<PickupQuestItems>().gameObject.activeSelf);
        Assert.False(v.get<feuerLöschen>("Ofen").enabled || v.get<Collider>("Ofen").enabled);
        Assert.True(v.get<glockenLäuten>("Glocken").enabled);
        Assert.False(v.get<Collider>("Glocken").enabled);
        Assert.Equal("LeeresInventar", v.inventory.sprite.name);
        // The fish reward earned before the death is expected to stay in the second reward slot.
        Assert.Equal("Fisch", v.rewardIcons[1].sprite.name);
        run("wait 2");
        Assert.True(v.get<AudioSource>("Music_Village").isPlaying && v.get<AudioSource>("Atmo_Village").isPlaying);
        Assert.False(v.get<AudioSource>("Music_Boss_Fight_Start").isPlaying);
        Assert.False(v.fade.enabled);
    }

    [Fact]
    public void fromTheFifthLoopEveryDayStartsAtTheBoss()
    {
        for (int loop = 1; loop <= 7; loop++)
        {
            die();
            // Loops 1 to 4 start in the village at PlayerSpawn; loops 5, 6 and 7 start in boss
            // mode at PlayerBossSpawn.
            bool boss = loop >= 5;
            Assert.Equal(boss, gamemanager.getBossModeOn());
            Assert.Equal(v.get(boss ? "PlayerBossSpawn" : "PlayerSpawn").transform.position, v.player.transform.position);
        }
    }
}
