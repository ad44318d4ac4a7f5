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

    protected ItemManager items
    {
        get { return v.get<ItemManager>("Gamemanager"); }
    }

    protected void die()
    {
        v.player.GetComponent<PlayerHealth>().takeDamage(1000);
        run("wait 0.1");
    }

    protected void press(string key, int times = 1)
    {
        for (int i = 0; i < times; i++)
        {
            run("hold " + key, "release " + key);
        }
    }
}
