/*
 * The dolphin's body animation; isDancing is on while it plays a dance. TryYawn yawns (the
 * animator's Yawn trigger) with the given chance unless it dances. The bend controller's Reset
 * ends a dance.
 */
using UnityEngine;

namespace CYVATRA.Game.Dolphin
{
    public class DolphinBend : MonoBehaviour
    {
        public bool isDancing;

        public void TryYawn(float probability)
        {
            Animator animator = GetComponent<Animator>();
            if (!isDancing && animator && Random.value < probability)
                animator.SetTrigger(Animator.StringToHash("Yawn"));
        }
    }

    public class DolphinBendController : MonoBehaviour
    {
        public void Reset()
        {
            foreach (DolphinBend bend in GetComponentsInChildren<DolphinBend>())
                bend.isDancing = false;
        }
    }
}
