/*
 * The level editor's screen overlay, and the states of sharing a level from it.
 */
using UnityEngine;

namespace CYVATRA.LevelEditor.UI
{
    public class EditorHUD : MonoBehaviour
    {
        public enum ShareState
        {
            In_Progress,
            Success,
            Failed,
        }
    }
}
