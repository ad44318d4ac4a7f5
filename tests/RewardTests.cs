/*
 * Checks what claiming a reward changes: the reward icons, the flags on PlayerHealth, ItemManager
 * and PlayerMovement, the portal and the lights. It also checks that a reward is inert before its
 * quest and removed after one claim.
 */
using UnityEngine;
using Xunit;

public class RewardTests : SceneTest
{
    [Fact]
    public void claimingTheFishRecordsItAndOpensThePortal()
    {
        interactWith("Fischer");
        interactWith("Axt");
        interactWith("Baum");
        run("touch Fisch");
        Assert.True(v.prompt.activeSelf);
        run("hold Interact");
        Assert.False(v.questText.activeSelf);
        Assert.Equal("", text("QuestText"));
        Assert.Equal("Fisch", v.rewardIcons[1].sprite.name);
        Assert.True(playerHealth.getHasFish());
        Assert.True(v.portal.activeSelf);
        // Claiming the fish dims the main light to 0.25 and the rim light to 0.1.
        Assert.Equal(0.25f, v.mainLight.intensity);
        Assert.Equal(0.1f, v.get<Light>("RimLight").intensity);
        Assert.False(v.prompt.activeSelf);
        Assert.Null(v.get("Fisch"));
    }

    [Fact]
    public void aRewardIsInertBeforeItsQuestAndGoneAfterOneClaim()
    {
        // Before Bergmann's quest the torch shows no prompt, and its icon stays FackelGrau.
        interactWith("Fackel");
        Assert.False(v.prompt.activeSelf);
        Assert.Equal("FackelGrau", v.rewardIcons[0].sprite.name);
        earnTheTorch();
        Assert.True(items.getHasFackel());
        Assert.Equal("Fackel", v.rewardIcons[0].sprite.name);
        Assert.Null(v.get("Fackel"));
    }

    [Fact]
    public void swordAndShieldAreRecordedOnTheMovement()
    {
        earnTheShield();
        // Dying between the two quests still leaves the shield recorded alongside the sword.
        die();
        earnTheSword();
        PlayerMovement movement = v.player.GetComponent<PlayerMovement>();
        Assert.True(movement.getHasShield() && movement.getHasSword());
        Assert.Equal("Schwert", v.rewardIcons[3].sprite.name);
        Assert.Equal("Schild", v.rewardIcons[4].sprite.name);
    }
}
