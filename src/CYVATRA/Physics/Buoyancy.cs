/*
 * Tells how deep the body is in the water: submerged is 0 above the surface and grows to 1 at
 * fullDepth below it, measured each physics step while buoyancy is enabled. Reset forgets the
 * last measure.
 */
using UnityEngine;

namespace CYVATRA.Physics
{
    public class Buoyancy : MonoBehaviour
    {
        [SerializeField]
        private float waterLevel = 0;
        [SerializeField]
        private float fullDepth = 1;

        public float submerged;

        public bool EnableBuoyancy { get; set; } = true;

        public void Reset()
        {
            submerged = 0;
        }

        private void FixedUpdate()
        {
            if (EnableBuoyancy)
                submerged = Mathf.Clamp((waterLevel - transform.position.y) / fullDepth, 0, 1);
        }
    }
}
