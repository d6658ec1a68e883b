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
                Debug.Log("audio: " + audio.name);
        }
    }
}
