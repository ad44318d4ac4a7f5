using System.IO;
using UnityEngine;
using Xunit;

// The tests share the engine stand-in's one scene, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test runs its own village through the example's host, as typed input would.
/// </summary>
public class SceneTest
{
    protected Host host = new Host(TextWriter.Null);

    protected Village v
    {
        get { return host.village; }
    }

    protected void run(params string[] lines)
    {
        foreach (string line in lines)
        {
            host.run(line);
        }
    }

    // Touches the object, presses Interact once and leaves it again.
    protected void interactWith(string name)
    {
        run("touch " + name);
        press("Interact");
        run("leave " + name);
    }

    protected string text(string name)
    {
        return v.get<TMPro.TextMeshProUGUI>(name).text;
    }

    protected PlayerHealth playerHealth
    {
        get { return v.player.GetComponent<PlayerHealth>(); }
    }

    protected ItemManager items
    {
        get { return v.get<ItemManager>("Gamemanager"); }
    }

    protected void die()
    {
        run("wait 0.02");
        playerHealth.takeDamage(1000);
        run("wait 0.1");
    }

    // Waits, a tenth of a second at a time, until an active object of that name is there.
    protected GameObject waitFor(string name, float seconds = 60)
    {
        for (float waited = 0; waited < seconds; waited += 0.1f)
        {
            GameObject found = Engine.objects.Find(o => o.name == name && o.activeInHierarchy);
            if (found != null)
            {
                return found;
            }
            run("wait 0.1");
        }
        throw new System.TimeoutException(name);
    }

    // Each finishes a resident's quest and claims its reward.
    protected void earnTheFish()
    {
        quest("Fischer", "Axt", "Baum", "Fisch");
    }

    protected void earnTheTorch()
    {
        quest("Bergmann", "Muenze", "Hoehleneingang", "Fackel");
    }

    protected void earnTheSword()
    {
        quest("Schmied", "LeererEimer", "VollerEimer", "Ofen", "Schwert");
    }

    protected void earnTheShield()
    {
        quest("Baeuerin", "Apfel", "Korb", "Schild");
    }

    protected void quest(params string[] steps)
    {
        foreach (string step in steps)
        {
            interactWith(step);
        }
    }

    // Rings the bells for the infinity reward and goes through the portal.
    protected void fightWithInfinity()
    {
        interactWith("Priester");
        interactWith("Glocken");
        interactWith("Portal");
    }

    protected static void assertNear(Vector3 expected, Vector3 actual)
    {
        Assert.True((expected - actual).magnitude < 0.05f, expected + " expected, not " + actual);
    }

    protected void press(string key, int times = 1)
    {
        for (int i = 0; i < times; i++)
        {
            run("hold " + key, "release " + key);
        }
    }
}
