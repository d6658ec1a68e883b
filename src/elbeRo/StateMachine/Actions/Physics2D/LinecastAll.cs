/*
 * Casts a 2D line between two points and stores every hit along it in a state-machine parameter.
 * The cast runs on state entry. It is repeated on each update only while everyFrame is set,
 * replacing the previous array each time.
 */
namespace elbeRo.StateMachine.Actions.Physics2D
{
    using elbeRo.Attributes;
    using elbeRo.StateMachine;
    using elbeRo.StateMachine.Parameters;
    using UnityEngine;

    /// <summary>
    /// Casts a ray from point start to point end and returns all RaycastHit2D
    /// </summary>
    [UnityEngine.HelpURLAttribute("https://docs.unity3d.com/ScriptReference/Physics2D.LinecastAll.html")]
    [UnityEngine.AddComponentMenu("Physics2D/Physics2D: LinecastAll")]
    public sealed class LinecastAll : SerializedAction, IStateMachineAction
    {
        [SerializeField]
        private Vector2Parameter start;
        [SerializeField]
        private Vector2Parameter end;
        /// <summary>
        /// ~0 selects all layers, so an unedited action sees every collider.
        /// </summary>
        [SerializeField]
        private LayerMask layerMask = ~0;
        [SerializeField]
        private FloatParameter minDepth = float.NegativeInfinity;
        [SerializeField]
        private bool everyFrame;

        [SerializeField, Parameter(AllowedType = Parameters.ParameterAttribute.Type.ParameterReference)]
        [Tooltip("The result is an array of RaycastHit2D")]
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
            // A fresh array is assigned on every run. An empty array, not null, means the line met
            // nothing.
            hitInfo.Value = Physics2D.LinecastAll(start, end, layerMask, minDepth);
        }
    }
}
