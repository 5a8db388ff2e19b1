/*
 * Plays the clip stored in Resources under "Sounds/" plus the enum value's name on the owner's
 * AudioSource, adding a source first if the owner has none.
 */
using UnityEngine;

/// <summary>
/// Plays sounds through an audio source on their owner.
/// </summary>
public class SoundHelper
{
    public static void PlayFXSound(MonoBehaviour owner, SoundType.FXSoundType sound, bool loop)
    {
        AudioSource source = owner.GetComponent<AudioSource>();
        if (source == null)
        {
            source = owner.gameObject.AddComponent<AudioSource>();
        }
        // A sound with no clip in Resources leaves clip null.
        source.clip = (AudioClip)Resources.Load("Sounds/" + sound);
        source.loop = loop;
        source.Play();
    }

    public static void PlayJingle(MonoBehaviour owner, SoundType.FXSoundType sound)
    {
        // Jingles never loop, and because they share the owner's single source they replace any
        // sound playing on it.
        PlayFXSound(owner, sound, false);
    }
}
