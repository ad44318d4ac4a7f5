using UnityEngine;

/// <summary>
/// Verwaltet das Abspielen der Sounds durch Animationen.
/// </summary>
public class AnimationSounds : MonoBehaviour
{

    /// <summary>
    /// Empty or logging bodies. If these are bound as animation events, renaming them breaks the
    /// binding.
    /// </summary>
    public void walkSound()
    {
        print("jetzt");
    }

    public void bellSound()
    {

    }

    public void schmiedSound()
    {

    }
}
