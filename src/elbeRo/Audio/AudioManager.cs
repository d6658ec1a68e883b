/*
 * Sounds by asset. The sound device is the host's: AudioManager.Play hands the sound to it, and
 * this stand-in host writes the sound's name to the log.
 */
using UnityEngine;

namespace elbeRo.Audio
{
    public class AudioObject : ScriptableObject
    {
    }

    public static class AudioManager
    {
        public static void Play(AudioObject audio)
        {
            if (audio)
                Play(audio.name, null);
        }

        /// <summary>Plays the sound by its name, at the position of parent when one is given.</summary>
        public static void Play(string soundName, Transform parent)
        {
            Debug.Log("audio: " + soundName);
        }
    }
}
