/*
 * Runs the village from text commands and prints only what changed. run turns a line into one of
 * five things: a key press or release, the start or end of a contact between colliders, a named
 * animation event on the player, or a wait. Each accepted command then advances Engine.frame in
 * fixed 0.02 s steps, at least one. report then compares a fresh view against the last one
 * printed. The touching list remembers each contact that touch begins, so leave can end exactly
 * those pairs. A rejected command prints a message, runs no frame and prints no changes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;

/// <summary>
/// The host's part of the engine: runs the village one typed command at a time, each at least
/// one frame, and writes what a player would see or hear that changed.
/// </summary>
public class Host
{
    /// <summary>
    /// Seconds per frame; wait turns its argument into a count of these, so wait 1 gives 50 frames.
    /// </summary>
    public const float frameTime = 0.02f;
    /// <summary>
    /// The only key names hold and release accept; each is passed unchanged to Input.setHeld, and
    /// any other name falls through to the unknown command message.
    /// </summary>
    private static readonly string[] keys = { "Interact", "Attack", "Block", "Heal", "Horizontal", "-Horizontal", "Vertical", "-Vertical" };

    public Village village;
    private TextWriter output;
    /// <summary>
    /// The last printed text for each view key. report prints an entry only if its key is new or
    /// its text differs from this; keys that disappear from the view print nothing.
    /// </summary>
    private Dictionary<string, string> shown;
    /// <summary>
    /// Contacts begun by touch and not yet ended. leave searches this list rather than the scene,
    /// so it can only end pairs that were started here.
    /// </summary>
    private List<(Collider a, Collider b)> touching = new List<(Collider, Collider)>();

    public Host(TextWriter output)
    {
        this.output = output;
        village = new Village();
        // The first view is taken here, so the starting scene counts as already shown and the
        // first report prints only what the first command changed.
        shown = view();
    }

    /// <summary>
    /// hold KEY, release KEY, touch A [B], leave A [B] (B is the player and its sword when left
    /// out), event NAME (an animation event on the player) or wait SECONDS.
    /// </summary>
    public void run(string line)
    {
        // Empty entries are removed, so repeated spaces are allowed; a blank line gives no words
        // and is ignored with no output and no frame.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return;
        }
        // Every accepted command runs at least one frame; only wait raises this.
        int frames = 1;
        if ((words[0] == "hold" || words[0] == "release") && words.Length == 2 && keys.Contains(words[1]))
        {
            Input.setHeld(words[1], words[0] == "hold");
        }
        else if (words[0] == "touch" && words.Length is 2 or 3)
        {
            // touch has already printed the unknown name, so returning here skips the frame and
            // the report.
            if (!touch(words[1], words.Length == 3 ? words[2] : null))
            {
                return;
            }
        }
        else if (words[0] == "leave" && words.Length is 2 or 3)
        {
            // leave cannot fail: a name with no recorded contact ends nothing, and a frame still
            // runs.
            leave(words[1], words.Length == 3 ? words[2] : null);
        }
        else if (words[0] == "event" && words.Length == 2)
        {
            // An animation event, called by name on the player's animator as the engine would.
            if (!village.player.GetComponent<Animator>().fireEvent(words[1]))
            {
                output.WriteLine("unknown name: " + words[1]);
                return;
            }
        }
        else if (words[0] == "wait" && words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
        {
            // Rounds to the nearest frame count with a floor of one: wait 0.5 gives 25 frames, and
            // wait 0.001 or any negative value gives 1.
            frames = Math.Max(1, (int)Math.Round(seconds / frameTime));
        }
        else
        {
            output.WriteLine("unknown command: " + line);
            return;
        }
        // All frames run before a single report, so the output shows the state after the whole
        // command; a value that changes and changes back during a long wait prints nothing.
        for (int i = 0; i < frames; i++)
        {
            Engine.frame(frameTime);
        }
        report();
    }

    // What the physics engine would report when two bodies meet: the colliders of the active
    // objects of those names.
    private bool touch(string nameA, string nameB)
    {
        // Inactive objects are skipped, so a hidden object of that name cannot be touched.
        Collider a = activeCollider(nameA);
        // With only one name given, the other side is both the player and its sword, so one touch
        // begins two contacts.
        Collider[] others = nameB == null ? playerColliders() : new[] { activeCollider(nameB) };
        // Any missing collider stops the command before a contact begins, so a failed touch leaves
        // touching unchanged.
        if (a == null || others.Contains(null))
        {
            // The message names the side that failed; if both fail, only nameA is reported.
            output.WriteLine("unknown name: " + (a == null ? nameA : nameB));
            return false;
        }
        foreach (Collider b in others)
        {
            Engine.beginContact(a, b);
            // Each pair is recorded so leave can end it later; touching the same pair twice
            // records it twice, and a later leave ends both.
            touching.Add((a, b));
        }
        return true;
    }

    private void leave(string nameA, string nameB)
    {
        // A null others means nameB was given, so pairs are matched by the name of the second
        // collider's object; otherwise by membership in the player's two colliders.
        Collider[] others = nameB == null ? playerColliders() : null;
        // ToList takes a snapshot of the matches, so removing pairs from touching inside the loop
        // does not break the enumeration. Matching is by name, so a pair still ends after its
        // object has been deactivated.
        foreach (var pair in touching.Where(p => p.a.gameObject.name == nameA && (others?.Contains(p.b) ?? p.b.gameObject.name == nameB)).ToList())
        {
            Engine.endContact(pair.a, pair.b);
            touching.Remove(pair);
        }
    }

    private Collider activeCollider(string name)
    {
        // Returns the first active object with that name that has a Collider, or null if there is
        // none.
        return Engine.objects.Where(o => o.name == name && o.activeInHierarchy).Select(o => o.GetComponent<Collider>()).FirstOrDefault(c => c != null);
    }

    private Collider[] playerColliders()
    {
        // The sword is looked up by name whether it is active or not, so its collider is paired
        // even while the sword object is hidden.
        return new[] { village.player.GetComponent<Collider>(), village.get("Sword").GetComponent<Collider>() };
    }

    private void report()
    {
        Dictionary<string, string> now = view();
        // When TryGetValue fails the key is new and the entry prints; otherwise it prints only if
        // the text changed.
        foreach (var entry in now.Where(e => !shown.TryGetValue(e.Key, out string old) || old != e.Value))
        {
            output.WriteLine(entry.Key + ": " + entry.Value);
        }
        shown = now;
    }

    /// <summary>
    /// Builds the printable state as key-to-text pairs. The fixed keys cover the UI, the lights,
    /// the player's position, and the names of enabled trigger colliders on active objects other
    /// than the player and the sword. Every active object with an AudioSource or an Animator adds
    /// its own keys, so those lines appear and vanish as objects are switched on and off.
    /// </summary>
    private Dictionary<string, string> view()
    {
        Village v = village;
        List<GameObject> active = Engine.objects.Where(o => o.activeInHierarchy).ToList();
        var now = new Dictionary<string, string>
        {
            ["prompt"] = v.prompt.activeSelf ? text(v.prompt) : "-",
            ["dialogue"] = v.dialogueBox.activeSelf ? text(v.get("DialogueName")) + ": " + text(v.get("DialogueText")) : "-",
            ["quest"] = v.questText.activeSelf ? text(v.questText).Replace("\n", " / ") : "-",
            ["inventory"] = v.inventory.sprite.name,
            ["rewards"] = string.Join(", ", v.rewardIcons.Select(i => i.sprite.name)),
            ["health"] = number(v.health.value) + ", armor " + number(v.armor.value),
            ["boss"] = number(v.bossHealth.value) + ", armor " + number(v.bossArmor.value),
            ["fade"] = v.fade.enabled ? number(v.fade.color.a) : "off",
            ["win"] = v.winScreen.gameObject.activeSelf ? number(v.winScreen.color.a) + ", " + text(v.get("WinText")) : "-",
            ["light"] = number(v.mainLight.intensity),
            ["portal"] = v.portal.activeSelf ? "open, light " + number(v.portal.GetComponentInChildren<Light>().intensity) : "-",
            ["player"] = v.player.transform.position.ToString(),
            ["touchable"] = string.Join(", ", active.Where(o => o.GetComponent<Collider>() is Collider c && c.enabled && c.isTrigger && o != v.player && o.name != "Sword").Select(o => o.name).Distinct()),
        };
        foreach (AudioSource source in active.Select(o => o.GetComponent<AudioSource>()).Where(s => s != null))
        {
            // A source started with PlayDelayed reports isPlaying false until its start time is
            // reached, so its line stays at "-" until then.
            now["sound " + source.gameObject.name] = source.isPlaying ? "playing from " + number(source.startedAt) + " s" : "-";
            if (source.oneShots.Count > 0)
            {
                // Shows the latest one-shot clip and the running count, so the same clip played
                // again still changes the text and prints.
                now["played " + source.gameObject.name] = source.oneShots.Last().name + " (" + source.oneShots.Count + " so far)";
            }
        }
        foreach (Animator animator in active.Select(o => o.GetComponent<Animator>()).Where(a => a != null))
        {
            string walking = animator.GetBool("walking") ? "walking" : "";
            string blocking = animator.GetBool("block") ? "block" : "";
            // Triggers are never cleared, so the count keeps rising; together with the last name,
            // it makes a repeated trigger visible.
            string triggers = animator.triggers.Count > 0 ? animator.triggers.Last() + " (" + animator.triggers.Count + " so far)" : "";
            // The order is trigger, walking, block, with empty parts dropped: only block set gives
            // "block", and nothing set gives "-".
            string shownNow = string.Join(" ", new[] { triggers, walking, blocking }.Where(s => s != ""));
            now["animation " + animator.gameObject.name] = shownNow == "" ? "-" : shownNow;
        }
        return now;
    }

    private static string text(GameObject go)
    {
        // Every object passed here is made by Village.textObject, so the TextMeshProUGUI component
        // is present.
        return go.GetComponent<TextMeshProUGUI>().text;
    }

    private static string number(float value)
    {
        // Prints at most two decimals with trailing zeros dropped, in invariant culture: 2 prints
        // "2", 0.25 prints "0.25", and 0.333 prints "0.33".
        return value.ToString("0.##", CultureInfo.InvariantCulture);
    }
}
