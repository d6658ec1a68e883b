/*
 * Casts a 2D line between two points and writes the first hit into a state-machine parameter. The
 * cast runs once on state entry. It runs again on each state update only while everyFrame is set;
 * otherwise the stored hit stays from entry.
 */
namespace elbeRo.StateMachine.Actions.Physics2D
{
    using elbeRo.Attributes;
    using elbeRo.StateMachine;
    using elbeRo.StateMachine.Parameters;
    using UnityEngine;

    /// <summary>
    /// Casts a ray from point start to point end and returns the RaycastHit2D
    /// </summary>
    [UnityEngine.HelpURLAttribute("https://docs.unity3d.com/ScriptReference/Physics2D.Linecast.html")]
    [UnityEngine.AddComponentMenu("Physics2D/Physics2D: Linecast")]
    public sealed class Linecast : SerializedAction, IStateMachineAction
    {
        [SerializeField]
        private Vector2Parameter start;
        [SerializeField]
        private Vector2Parameter end;
        [SerializeField]
        private LayerMask layerMask = ~0;
        /// <summary>
        /// This overload takes only a lower Z bound, so negative infinity here admits colliders at
        /// any depth.
        /// </summary>
        [SerializeField]
        private FloatParameter minDepth = float.NegativeInfinity;
        [SerializeField]
        private bool everyFrame;

        [SerializeField, Parameter(AllowedType = Parameters.ParameterAttribute.Type.ParameterReference)]
        private InstanceParameter hitInfo;

        public override void OnStateEnter()
        {
            base.OnStateEnter();
            PerformLineCast();
        }

        public override void OnStateUpdated()
        {
            base.OnStateUpdated();
            if (everyFrame)
                PerformLineCast();
        }

        private void PerformLineCast()
        {
            // A RaycastHit2D is stored even when nothing is hit, with a null collider in that
            // case. Readers should test the collider, not the value itself.
            hitInfo.Value = Physics2D.Linecast(start, end, layerMask, minDepth);
        }
    }
}
