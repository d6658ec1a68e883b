/*
 * The costume model on a dolphin and its sounds, one per DolphinAudio.
 */
using elbeRo.Audio;
using UnityEngine;

namespace CYVATRA.Game.Dolphin
{
    public enum DolphinAudio
    {
        EatFish,
        Choose
    }

    public class DolphinCostume : MonoBehaviour
    {
        [SerializeField]
        private AudioObject[] sounds = new AudioObject[0];

        public void PlayAudio(DolphinAudio audio)
        {
            if ((int)audio < sounds.Length)
                AudioManager.Play(sounds[(int)audio]);
        }
    }
}
