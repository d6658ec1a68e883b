/*
 * Tests the axis-aligned rectangle spanned by two corner points for an overlapping 2D collider and
 * stores the first one found. Entry runs the test once. Later state updates repeat it only when
 * everyFrame is set, overwriting the stored collider.
 */
namespace elbeRo.StateMachine.Actions.Physics2D
{
	using elbeRo.Attributes;
    using elbeRo.StateMachine;
    using elbeRo.StateMachine.Parameters;
    using UnityEngine;
    using System;

    /// <summary>
    /// Checks whether any collider lies between point-A and point-B or not.
    /// </summary>
    [UnityEngine.HelpURLAttribute("https://docs.unity3d.com/ScriptReference/Physics2D.OverlapArea.html")]
    [UnityEngine.AddComponentMenu("Physics2D/Physics2D: OverlapArea")]
    public sealed class OverlapArea : SerializedAction, IStateMachineAction
	{
		[SerializeField]
		private Vector2Parameter pointA;

		[SerializeField]
		private Vector2Parameter pointB;

		[SerializeField]
		private LayerMask layerMask = ~0;

		/// <summary>
		/// Together with maxDepth this Z range accepts every depth by default. Narrowing it skips
		/// colliders whose Z lies outside minDepth to maxDepth.
		/// </summary>
		[SerializeField]
		private FloatParameter minDepth = -Mathf.Infinity;

		[SerializeField]
		private FloatParameter maxDepth = Mathf.Infinity;

		[SerializeField]
		private bool everyFrame;

        [SerializeField, Parameter(AllowedType = Parameters.ParameterAttribute.Type.ParameterReference)]
        private InstanceParameter collider;

        public override void OnStateEnter()
        {
            base.OnStateEnter();

            PerformCheckArea();
        }

        public override void OnStateUpdated()
        {
            base.OnStateUpdated();

            if (everyFrame)
                PerformCheckArea();
        }

        private void PerformCheckArea()
        {
            // The Collider2D itself, or null when the area is empty, goes into the parameter.
            // Unlike OverlapBox, there is no conversion to a GameObject.
            collider.Value = Physics2D.OverlapArea(
                    pointA, 
                    pointB, 
                    layerMask,
                    minDepth,
                    maxDepth);
        }
    }
}
