/*
 * Casts a ray through the 2D physics scene and stores every collider hit it crosses in a
 * state-machine parameter. Entering the state runs the cast once. After that, OnStateUpdated
 * repeats it only when everyFrame is set, so otherwise the stored array keeps the hits found on
 * entry.
 */
namespace elbeRo.StateMachine.Actions.Physics2D
{
	using elbeRo.StateMachine;
	using UnityEngine;
	using System;

	/// <summary>
	/// Casts a ray (Ray2D) against all 2D colliders in the scene and returns all hits.
	/// </summary>
	[UnityEngine.HelpURLAttribute("https://docs.unity3d.com/ScriptReference/Physics2D.GetRayIntersectionAll.html")]
    [UnityEngine.AddComponentMenu("Physics2D/Physics2D: GetRayIntersectionAll")]
	public sealed class GetRayIntersectionAll : SerializedAction, IStateMachineAction
	{
		[SerializeField]
        private Parameters.Vector3Parameter rayOrigin;
		[SerializeField]
        private Parameters.Vector3Parameter rayDirection;
		[SerializeField]
		private Parameters.FloatParameter maxDistance = Mathf.Infinity;
		/// <summary>
		/// ~0 sets every bit, so by default no layer is filtered out.
		/// </summary>
		[SerializeField]
		private LayerMask layerMask = ~0;
		[SerializeField]
		private bool everyFrame;

		[Parameters.Parameter(AllowedType = Parameters.ParameterAttribute.Type.ParameterReference)]
		[Tooltip("An array of RaycastHit2D")]
        [SerializeField]
		private Parameters.InstanceParameter result;

		public override void OnStateEnter()
		{
			base.OnStateEnter();

			PerformCast();
		}

		public override void OnStateUpdated()
		{
			base.OnStateUpdated();

			if (everyFrame)
				PerformCast();
		}

		private void PerformCast()
		{
			// Origin and direction are Vector3 values combined into a 3D Ray, unlike the Vector2
			// inputs of the other casts in this group.
			result.Value = Physics2D.GetRayIntersectionAll(new Ray(rayOrigin, rayDirection),
                maxDistance, 
                layerMask);
		}
	}
}
