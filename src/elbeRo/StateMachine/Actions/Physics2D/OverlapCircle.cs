/*
 * Tests a circle for an overlapping 2D collider and stores the first collider found in a
 * state-machine parameter. The test runs once on state entry. It repeats each update only while
 * everyFrame is set, so a moving point needs everyFrame to stay current.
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
	[UnityEngine.HelpURLAttribute("https://docs.unity3d.com/ScriptReference/Physics2D.OverlapCircle.html")]
    [UnityEngine.AddComponentMenu("Physics2D/Physics2D: OverlapCircle")]
    public sealed class OverlapCircle : SerializedAction, IStateMachineAction
	{
		[SerializeField]
        private Vector2Parameter point;

		/// <summary>
		/// Radius in world units around point; a zero radius tests only the point itself.
		/// </summary>
		[SerializeField]
        private FloatParameter radius;

		[SerializeField]
		private FloatParameter angle;

        [SerializeField]
        private LayerMask layerMask = ~0;

		/// <summary>
		/// The default infinite range on both bounds accepts colliders at any Z depth.
		/// </summary>
		[SerializeField]
		private FloatParameter minDepth = -Mathf.Infinity;

		[SerializeField]
		private FloatParameter maxDepth = Mathf.Infinity;

		[SerializeField]
		private bool everyFrame;

		[Parameter(AllowedType = Parameters.ParameterAttribute.Type.ParameterReference)]
		[Tooltip("The result is a collider.")]
        [SerializeField]
        private ObjectParameter collider;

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
            // The result is the Collider2D itself, or null when nothing overlaps, not its
            // GameObject as in OverlapBox.
            collider.Value = Physics2D.OverlapCircle(
                    point, 
                    radius, 
                    layerMask, 
                    minDepth, 
                    maxDepth);
		}
	}
}
