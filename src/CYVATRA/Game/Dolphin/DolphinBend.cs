/*
 * The dolphin's body animation; isDancing is on while it plays a dance.
 */
using UnityEngine;

namespace CYVATRA.Game.Dolphin
{
    public class DolphinBend : MonoBehaviour
    {
        public bool isDancing;
    }
}
