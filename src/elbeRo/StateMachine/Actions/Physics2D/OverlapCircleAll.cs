/*
 * Gathers every 2D collider intersecting a circle into a state-machine parameter. The circle is
 * given by a centre point and a radius. The query runs on entering the state and again each update
 * only when everyFrame is set.
 */
namespace elbeRo.StateMachine.Actions.Physics2D
{
	using elbeRo.Attributes;
    using elbeRo.StateMachine;
    using elbeRo.StateMachine.Parameters;
    using UnityEngine;
    using System;

    /// <summary>
    /// Checks if any collider intersects a circle having radius at the position point.
    /// </summary>
	[UnityEngine.HelpURLAttribute("https://docs.unity3d.com/ScriptReference/Physics2D.OverlapCircleAll.html")]
    [UnityEngine.AddComponentMenu("Physics2D/Physics2D: OverlapCircleAll")]
    public sealed class OverlapCircleAll : SerializedAction, IStateMachineAction
	{
		[SerializeField]
        private Vector2Parameter point;

		[SerializeField]
        private FloatParameter radius;

		[SerializeField]
		private FloatParameter angle;

        [SerializeField]
        private LayerMask layerMask = ~0;

        /// <summary>
        /// With maxDepth this range admits all Z depths by default. Tightening it drops colliders
        /// outside the range.
        /// </summary>
        [SerializeField]
        private FloatParameter minDepth = -Mathf.Infinity;

		[SerializeField]
		private FloatParameter maxDepth = Mathf.Infinity;

		[SerializeField]
		private bool everyFrame;

		[Parameter(AllowedType = Parameters.ParameterAttribute.Type.ParameterReference)]
		[Tooltip("The result is a list of Collider2D.")]
        [SerializeField]
        private InstanceParameter hit;

		public override void OnStateEnter()
		{
			base.OnStateEnter();

			PerformCheckCircle();
		}

		public override void OnStateUpdated()
		{
			base.OnStateUpdated();

			if (everyFrame)
				PerformCheckCircle();
		}

		private void PerformCheckCircle()
		{
			// Each run stores a newly allocated array. An empty array, not null, signals that
			// nothing overlaps.
			hit.Value = Physics2D.OverlapCircleAll(point, radius, layerMask, minDepth, maxDepth);
		}
	}
}
