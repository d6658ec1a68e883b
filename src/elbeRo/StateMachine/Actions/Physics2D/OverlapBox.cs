/*
 * Tests a rotated rectangle for an overlapping 2D collider and stores the GameObject of the first
 * one found. Entry runs the check once. Each state update repeats it only while everyFrame is set.
 */
namespace elbeRo.StateMachine.Actions.Physics2D
{
    using elbeRo.Attributes;
    using elbeRo.StateMachine;
    using elbeRo.StateMachine.Parameters;
    using UnityEngine;
    using System;

    /// <summary>
    /// Returns the first collider that overlaps the rectangle defined by point and size rotated by angle.
    /// </summary>
	[UnityEngine.HelpURLAttribute("https://docs.unity3d.com/ScriptReference/Physics2D.OverlapBox.html")]
    [UnityEngine.AddComponentMenu("Physics2D/Physics2D: OverlapBox")]
    public sealed class OverlapBox : SerializedAction, IStateMachineAction
	{
        [SerializeField]
		private Vector2Parameter point;

		/// <summary>
		/// Full width and height of the box, not half extents, centred on point.
		/// </summary>
		[SerializeField]
		private Vector2Parameter size;

		/// <summary>
		/// Rotation of the box in degrees about its centre.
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
		private bool everyFrame;

		[Parameter(AllowedType = Parameters.ParameterAttribute.Type.ParameterReference)]
		[Tooltip("The result is a Collider2D.")]
        [SerializeField]
		private ObjectParameter collider;

		public override void OnStateEnter()
		{
			base.OnStateEnter();

			PerformCheckBox();
		}

		public override void OnStateUpdated()
		{
			base.OnStateUpdated();

			if (everyFrame)
				PerformCheckBox();
		}

		private void PerformCheckBox()
		{
			Collider2D hit = Physics2D.OverlapBox(
                    point, 
                    size, 
                    angle, 
                    layerMask, 
                    minDepth, 
                    maxDepth);
			// The collider is mapped to its GameObject, so the ObjectParameter holds the object
			// rather than the component. Unity's null comparison turns a missing hit into null
			// instead of dereferencing it.
			collider.Value = hit != null ? hit.gameObject : null;
		}
	}
}
