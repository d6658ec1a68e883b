/*
 * Tests a capsule shape for an overlapping 2D collider and writes the first collider found into a
 * state-machine parameter. The shape comes from a centre, a size, a direction and a rotation. The
 * check runs on state entry, and on each update afterwards only while everyFrame is set.
 */
namespace elbeRo.StateMachine.Actions.Physics2D
{
	using elbeRo.Attributes;
    using elbeRo.StateMachine;
    using elbeRo.StateMachine.Parameters;
    using UnityEngine;
	using System;

	/// <summary>
	/// Returns the first collider that lies overlaps the capsule shape.
	/// </summary>
	[UnityEngine.HelpURLAttribute("https://docs.unity3d.com/ScriptReference/Physics2D.OverlapCapsule.html")]
    [UnityEngine.AddComponentMenu("Physics2D/Physics2D: OverlapCapsule")]
    public sealed class OverlapCapsule : SerializedAction, IStateMachineAction
	{
		[SerializeField]
		private Vector2Parameter point;

		/// <summary>
		/// Width and height of the capsule's bounding box. The rounded caps fit inside this size.
		/// </summary>
		[SerializeField]
		private Vector2Parameter size;

		/// <summary>
		/// Vertical places the rounded ends at the top and bottom of size, Horizontal at the left
		/// and right.
		/// </summary>
		[SerializeField]
		private CapsuleDirection2D capsuleDirection;

		/// <summary>
		/// Rotation in degrees applied to the whole capsule around point.
		/// </summary>
		[SerializeField]
		private FloatParameter angle;

		[SerializeField]
		private LayerMask layerMask = ~0;

		[SerializeField]
		private FloatParameter minDepth = -Mathf.Infinity;

		[SerializeField]
		private FloatParameter maxDepth = Mathf.Infinity;

		[SerializeField]
		private QueryTriggerInteraction queryTrigger;

		[SerializeField]
		private bool everyFrame;

		[Parameter(AllowedType = Parameters.ParameterAttribute.Type.ParameterReference)]
        [SerializeField]
		private ObjectParameter collider;

		public override void OnStateEnter()
		{
			base.OnStateEnter();

            PerformCheckCapsule();
		}

		public override void OnStateUpdated()
		{
			base.OnStateUpdated();

			if (everyFrame)
                PerformCheckCapsule();
		}

		private void PerformCheckCapsule()
		{	
			// The Collider2D, or null if nothing overlaps, is stored directly without conversion
			// to a GameObject.
			collider.Value = Physics2D.OverlapCapsule(
                point, 
                size, 
                capsuleDirection, 
                angle, 
                layerMask,
                minDepth,
                maxDepth);
		}
	}
}
