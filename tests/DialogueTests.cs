/*
 * Checks the dialogue and quest flow: the talk prompt, stepping through a day's lines, quest text
 * that stacks, the lines after a finished quest and the first line of a new day. UI texts are read
 * back through the shared text helper.
 */
using UnityEngine;
using Xunit;

public class DialogueTests : SceneTest
{
    [Fact]
    public void talkingStepsThroughTheDaysLinesAndGivesTheQuest()
    {
        run("wait 0.1", "touch Fischer");
        Assert.True(v.prompt.activeSelf);
        Assert.Equal("e - talk", text("InteractionText"));
        press("Interact");
        Assert.Equal("Fischer", text("DialogueName"));
        Assert.Equal("The river has stopped.", text("DialogueText"));
        Assert.True(v.questText.activeSelf);
        Assert.Equal("Cut down the tree that blocks the river.", text("QuestText"));
        Assert.True(v.get<AudioSource>("QuestSound").isPlaying);
        PickupQuestItems axe = v.get("Axt").GetComponentInChildren<PickupQuestItems>();
        Assert.True(axe.enabled && axe.interactionCol.enabled);
        press("Interact");
        Assert.Equal("That old tree fell across it. Take my axe.", text("DialogueText"));
        // The third press closes the box after the last line, and the fourth starts a new talk
        // that gives the follow-up line instead of repeating the quest.
        press("Interact");
        Assert.False(v.dialogueBox.activeSelf);
        press("Interact");
        Assert.Equal("The axe is by the shed.", text("DialogueText"));
        run("leave Fischer");
        Assert.False(v.prompt.activeSelf);
        Assert.False(v.dialogueBox.activeSelf);
    }

    [Fact]
    public void closingLinesAreDotsWhenTheDayHasNone()
    {
        run("touch Baeuerin");
        // The fourth press is expected to reach the closing line, which falls back to three dots.
        press("Interact", 4);
        Assert.Equal("...", text("DialogueText"));
    }

    [Fact]
    public void questTextsStackOnNewLinesAndThePriestEnablesTheBells()
    {
        interactWith("Fischer");
        interactWith("Priester");
        Assert.True(v.questText.activeSelf);
        // The second quest is appended after a newline; with a single quest, as in the next test,
        // no leading newline appears.
        Assert.Equal("Cut down the tree that blocks the river.\nRing the church bells.", text("QuestText"));
        Assert.True(v.get<glockenLäuten>("Glocken").enabled && v.get<Collider>("Glocken").enabled);
    }

    [Fact]
    public void theQuestTextShowsForThePriestAlone()
    {
        interactWith("Priester");
        Assert.True(v.questText.activeSelf);
        Assert.Equal("Ring the church bells.", text("QuestText"));
    }

    [Fact]
    public void aFinishedQuestGivesTheFinishedQuestLines()
    {
        interactWith("Fischer");
        interactWith("Axt");
        interactWith("Baum");
        // TriggerDialogue is called directly, so the line comes from the finished quest without
        // going through the prompt.
        v.get<NPCDialogueTrigger>("Fischer").TriggerDialogue();
        Assert.Equal("The river runs! Here, a fish for the road.", text("DialogueText"));
    }

    [Fact]
    public void aNewDayOpensWithItsOwnLines()
    {
        run("touch Bergmann");
        press("Interact", 3);
        run("leave Bergmann");
        die();
        run("touch Bergmann");
        press("Interact");
        // After die(), the first press is expected to give the new day's opening line.
        Assert.Equal("Morning. Have we met? I feel I have said this before.", text("DialogueText"));
    }
}
