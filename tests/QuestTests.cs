/*
 * Plays the residents' quest chains through touch, Interact and leave commands. It checks what
 * each pickup and place changes: outlines, prompt texts, the inventory sprite, the carried item
 * number in the Gamemanager's ItemManager, and which places and pickups are enabled. Most tests
 * talk to the resident first and then use its pickups and place in order, as a player would.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class QuestTests : SceneTest
{
    /// <summary>
    /// Finds the PickupQuestItems on the named object or one of its children, so a test can read or
    /// change its index.
    /// </summary>
    private PickupQuestItems pickup(string item)
    {
        return v.get(item).GetComponentInChildren<PickupQuestItems>();
    }

    [Fact]
    public void pickingUpTheAxeOpensTheTreeAndHidesTheOtherPickups()
    {
        interactWith("Fischer");
        // Both residents are visited first, so that hiding the Muenze pickup can be checked after
        // the axe is taken.
        interactWith("Bergmann");
        // Touching alone only outlines the axe and shows the prompt. Holding Interact is what
        // picks it up.
        run("touch Axt");
        Assert.Equal("Outline", v.get<Renderer>("Axt").material.name);
        Assert.Equal("e - pick up", text("InteractionText"));
        run("hold Interact");
        Assert.Equal("Axt", v.inventory.sprite.name);
        Assert.Equal(1, items.getCarriedQuestItem());
        Assert.True(v.get<baumFällen>("Baum").enabled && v.get<Collider>("Baum").enabled);
        Assert.False(pickup("Muenze").gameObject.activeSelf);
        Assert.False(v.get<glockenLäuten>("Glocken").enabled || v.get<Collider>("Glocken").enabled);
        Assert.Null(v.get("Axt"));
    }

    [Fact]
    public void theOutlineGoesWhenThePlayerLeaves()
    {
        interactWith("Fischer");
        run("touch Axt", "leave Axt");
        Assert.Equal("Standard", v.get<Renderer>("Axt").material.name);
    }

    [Fact]
    public void theEmptyBucketRevealsTheFullOneWhichPutsOutTheOven()
    {
        interactWith("Schmied");
        // The empty bucket disables the oven's collider and activates the full bucket. Taking the
        // full bucket sets item 3 and enables the oven again.
        interactWith("LeererEimer");
        Assert.Equal("LeererEimer", v.inventory.sprite.name);
        Assert.False(v.get<Collider>("Ofen").enabled);
        Assert.True(pickup("VollerEimer").gameObject.activeInHierarchy);
        interactWith("VollerEimer");
        Assert.Equal(3, items.getCarriedQuestItem());
        Assert.True(v.get<feuerLöschen>("Ofen").enabled && v.get<Collider>("Ofen").enabled);
        interactWith("Ofen");
        Assert.True(v.get("Schwert").activeSelf);
        Assert.Equal(0, items.getCarriedQuestItem());
    }

    [Fact]
    public void anIndexOutsideOneToFiveOnlyRemovesTheItem()
    {
        interactWith("Fischer");
        // The index is set before the pickup. With index 9, outside 1 to 5, the axe only vanishes:
        // nothing is carried and the tree stays closed.
        pickup("Axt").index = 9;
        interactWith("Axt");
        Assert.Null(v.get("Axt"));
        Assert.Equal("LeeresInventar", v.inventory.sprite.name);
        Assert.Equal(0, items.getCarriedQuestItem());
        Assert.False(v.get<Collider>("Baum").enabled);
    }

    [Fact]
    public void cuttingTheTreeFinishesTheFishersQuest()
    {
        interactWith("Fischer");
        interactWith("Axt");
        run("touch Baum");
        Assert.Equal("e - cut down", text("InteractionText"));
        run("hold Interact");
        Assert.True(v.get("Fisch").activeSelf);
        // Exactly two clones appear at Fischer's position, and they are gone again within 2
        // seconds.
        Assert.Equal(2, Engine.objects.Count(o => o.name.EndsWith("(Clone)") && o.transform.position == v.get("Fischer").transform.position));
        Assert.False(v.get("Fischer").activeSelf);
        Assert.True(v.get<NPCDialogueTrigger>("Fischer").getFinishedQuest());
        Assert.Equal("LeeresInventar", v.inventory.sprite.name);
        Assert.Equal(0, items.getCarriedQuestItem());
        Assert.Null(v.get<baumFällen>("Baum"));
        Assert.Equal("river", v.get<Animator>("Fluss").triggers.Single());
        Assert.Equal("fall", v.get<Animator>("Baum").triggers.Single());
        run("release Interact", "wait 2");
        Assert.DoesNotContain(Engine.objects, o => o.name.EndsWith("(Clone)"));
        run("touch Fisch");
        Assert.Equal("e - pick up", text("InteractionText"));
    }

    [Fact]
    public void eachPlacePromptsOnlyWithItsItemAndTheCoinAndBellsWithNone()
    {
        // Each entry holds a place, the carried item number it needs and its prompt. An item
        // number of 0 means the place needs no item and prompts regardless.
        var places = new[] { ("Baum", 1, "e - cut down"), ("Ofen", 3, "e - extinguish fire"), ("Korb", 5, "e - place apple"), ("Hoehleneingang", 0, "e - place coin"), ("Glocken", 0, "e - ring bells") };
        foreach (var (place, item, prompt) in places)
        {
            // The place is forced on so that it can be checked without playing its quest first.
            v.get<MonoBehaviour>(place).enabled = true;
            v.get<Collider>(place).enabled = true;
            // Item 2 matches no place here, so only the places that need no item, Hoehleneingang
            // and Glocken, show a prompt.
            items.setCarriedQuestItem(2);
            run("touch " + place);
            Assert.Equal(item == 0, v.prompt.activeSelf);
            run("leave " + place);
            items.setCarriedQuestItem(item);
            run("touch " + place);
            Assert.Equal(prompt, text("InteractionText"));
            Assert.True(v.prompt.activeSelf);
            run("leave " + place);
        }
    }

    [Fact]
    public void theAppleTurnsThePearsIntoApples()
    {
        interactWith("Baeuerin");
        interactWith("Apfel");
        interactWith("Korb");
        Assert.False(v.get("Birnen").activeSelf);
        Assert.True(v.get("Aepfel").activeSelf);
        Assert.True(v.get("Schild").activeSelf);
        Assert.Equal(0, items.getCarriedQuestItem());
        Assert.Null(v.get<apfelAblegen>("Korb"));
    }

    [Fact]
    public void theCoinKeepsTheCarriedItem()
    {
        interactWith("Bergmann");
        interactWith("Muenze");
        interactWith("Hoehleneingang");
        Assert.Equal("LeeresInventar", v.inventory.sprite.name);
        // Placing the coin empties the inventory sprite, but the carried item number stays 4.
        Assert.Equal(4, items.getCarriedQuestItem());
        Assert.False(v.get("Bergmann").activeSelf);
        Assert.Null(v.get<münzeAblegen>("Hoehleneingang"));
    }

    // The resident, the items to pick up and the place where the quest ends, each on the first day.
    [Theory]
    [InlineData("Fischer", "Axt", "Baum")]
    [InlineData("Baeuerin", "Apfel", "Korb")]
    [InlineData("Bergmann", "Muenze", "Hoehleneingang")]
    [InlineData("Schmied", "LeererEimer VollerEimer", "Ofen")]
    public void eachPlaceClosesTheDialogueOfTheResidentItHides(string resident, string pickups, string place)
    {
        // The pickups are split by space, so the Schmied row collects both buckets before reaching
        // the place.
        quest((resident + " " + pickups).Split(' '));
        // Interact is held from the resident's dialogue until after the place is touched, and the
        // dialogue box is still open at that point. The next press must close it and leave the
        // resident hidden.
        run("touch " + resident, "hold Interact", "touch " + place, "release Interact");
        Assert.True(v.dialogueBox.activeSelf);
        press("Interact");
        Assert.False(v.dialogueBox.activeSelf);
        Assert.False(v.get(resident).activeSelf);
    }

    [Fact]
    public void ringingTheBellsGivesInfinityAtOnceAndHidesEveryPickup()
    {
        interactWith("Priester");
        interactWith("Fischer");
        // Ringing the bells plays both bell sources, hides the Axt pickup, grants Infinity at once
        // and opens the portal.
        interactWith("Glocken");
        Assert.True(v.get<AudioSource>("GlockenAussen").isPlaying && v.get<AudioSource>("GlockenInnen").isPlaying);
        Assert.False(pickup("Axt").gameObject.activeSelf);
        Assert.True(items.getHasInfinity());
        Assert.Equal("Infinity", v.rewardIcons[2].sprite.name);
        Assert.True(v.portal.activeSelf);
        Assert.Null(v.get("Infinity"));
        Assert.False(v.get("Priester").activeSelf);
        Assert.Null(v.get<glockenLäuten>("Glocken"));
    }
}
