/*
 * Collects every 2D collider overlapping the rectangle between two corner points into a
 * state-machine parameter. The query runs on state entry. It runs again each update only when
 * everyFrame is set, so the array can go stale otherwise.
 */
namespace elbeRo.StateMachine.Actions.Physics2D
{
	using elbeRo.Attributes;
    using elbeRo.StateMachine;
    using elbeRo.StateMachine.Parameters;
    using UnityEngine;
	using System;

	/// <summary>
	/// Returns all colliders that overlap the given area defined by Vectors pointA and pointB.
	/// </summary>
	[UnityEngine.HelpURLAttribute("https://docs.unity3d.com/ScriptReference/Physics2D.OverlapAreaAll.html")]
    [UnityEngine.AddComponentMenu("Physics2D/Physics2D: OverlapAreaAll")]
    public sealed class OverlapAreaAll : SerializedAction, IStateMachineAction
	{
		[SerializeField]
		private Vector2Parameter pointA;

		[SerializeField]
		private Vector2Parameter pointB;

		[SerializeField]
		private LayerMask layerMask = ~0;

		/// <summary>
		/// With maxDepth at positive infinity, the default Z range excludes no collider.
		/// </summary>
		[SerializeField]
		private FloatParameter minDepth = -Mathf.Infinity;

		[SerializeField]
		private FloatParameter maxDepth = Mathf.Infinity;

		[SerializeField]
		private bool everyFrame;

		[Parameter(AllowedType = Parameters.ParameterAttribute.Type.ParameterReference)]
		[Tooltip("The result is an array of Collider2D.")]
        [SerializeField]
		private InstanceParameter colliders;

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
			// A new array is stored on each call. Zero overlaps give an empty array rather than
			// null.
			colliders.Value = Physics2D.OverlapAreaAll(pointA, pointB, layerMask, minDepth, maxDepth);
		}
	}
}
