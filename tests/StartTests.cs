/*
 * Checks the first seconds of the first day. The player stays at PlayerSpawn, Atmo_Village plays
 * at once, the fade ends between 1 and 1.4 seconds, and Music_Village starts between 1.4 and 2.1
 * seconds.
 */
using UnityEngine;
using Xunit;

public class StartTests : SceneTest
{
    [Fact]
    public void firstDayStartsAtTheSpawnWithSoundAndAFadeFromBlack()
    {
        run("wait 1");
        Assert.Equal(v.get("PlayerSpawn").transform.position, v.player.transform.position);
        Assert.True(v.get<AudioSource>("Atmo_Village").isPlaying);
        Assert.InRange(v.fade.color.a, 0.1f, 0.5f);
        Assert.True(v.fade.enabled);
        run("wait 0.4");
        Assert.False(v.fade.enabled);
        Assert.Equal(0f, v.fade.color.a);
        Assert.False(v.get<AudioSource>("Music_Village").isPlaying);
        run("wait 0.7");
        Assert.True(v.get<AudioSource>("Music_Village").isPlaying);
        Assert.Equal(v.get("PlayerSpawn").transform.position, v.player.transform.position);
    }
}
