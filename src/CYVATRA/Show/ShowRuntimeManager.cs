/*
 * The show that is running, if any; cancelling it ends it.
 */
using UnityEngine;

namespace CYVATRA.Show
{
    public class ShowRuntime : MonoBehaviour
    {
        public void CancelShow()
        {
            if (ShowRuntimeManager.CurrentShowRuntime == this)
                ShowRuntimeManager.CurrentShowRuntime = null;
            gameObject.SetActive(false);
        }
    }

    public static class ShowRuntimeManager
    {
        public static ShowRuntime CurrentShowRuntime { get; set; }
    }
}
