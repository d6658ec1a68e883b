/*
 * Stores every 2D collider covering a point in a state-machine parameter. Results are filtered by
 * layer mask and a Z depth range. The query runs on state entry and again each update only while
 * everyFrame is set.
 */
namespace elbeRo.StateMachine.Actions.Physics2D
{
	using elbeRo.Attributes;
    using elbeRo.StateMachine;
    using elbeRo.StateMachine.Parameters;
    using UnityEngine;
    using System;

    /// <summary>
    /// Check if any collider overlaps a point in space.
    /// </summary>
    [UnityEngine.HelpURLAttribute("https://docs.unity3d.com/ScriptReference/Physics2D.OverlapPointAll.html")]
    [UnityEngine.AddComponentMenu("Physics2D/Physics2D: OverlapPointAll")]
    public sealed class OverlapPointAll : SerializedAction, IStateMachineAction
	{
		[SerializeField]
		private Vector2Parameter point;

		[SerializeField]
		private LayerMask layerMask = ~0;

		/// <summary>
		/// Both depth bounds default to infinity, so colliders at any Z are included.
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

			PerformCheckPoint();
		}

		public override void OnStateUpdated()
		{
			base.OnStateUpdated();

			if (everyFrame)
				PerformCheckPoint();
		}

		private void PerformCheckPoint()
		{
			// A fresh array is assigned every run. An empty one means no collider covers the
			// point.
			colliders.Value = Physics2D.OverlapPointAll(point, layerMask, minDepth, maxDepth);
		}
	}
}
