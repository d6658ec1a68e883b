/*
 * Casts a 2D ray from an origin along a direction and collects every collider hit within the
 * distance, layer and Z limits into a state-machine parameter. The cast runs on state entry.
 * Updates repeat it only while everyFrame is set, replacing the stored array.
 */
namespace elbeRo.StateMachine.Actions.Physics2D
{
	using elbeRo.Attributes;
	using elbeRo.StateMachine;
    using elbeRo.StateMachine.Parameters;
    using UnityEngine;

    /// <summary> 
	/// Casts a ray from from a position origin into the direction direction @maxDistance long collecting all colliders found, in the layers that are defined in layerMask.    
	/// </summary> 
    [UnityEngine.HelpURLAttribute("https://docs.unity3d.com/ScriptReference/Physics2D.RaycastAll.html")]
    [UnityEngine.AddComponentMenu("Physics2D/Physics2D: RaycastAll")]
    public sealed class RaycastAll : SerializedAction, IStateMachineAction
	{
		[SerializeField]
		private Vector2Parameter origin;
		[SerializeField]
		private Vector2Parameter direction;
		/// <summary>
		/// An infinite default means the ray is unbounded in length.
		/// </summary>
		[SerializeField]
		private FloatParameter maxDistance = Mathf.Infinity;
		[SerializeField]
		private LayerMask layerMask = ~0;
		/// <summary>
		/// With maxDepth at positive infinity, the defaults keep colliders at any Z.
		/// </summary>
		[SerializeField]
		private FloatParameter minDepth = -Mathf.Infinity;
		[SerializeField]
		private FloatParameter maxDepth = Mathf.Infinity;
		[SerializeField]
		private bool everyFrame;

		[Parameter(AllowedType = Parameters.ParameterAttribute.Type.ParameterReference)]
		[Tooltip("The result is an array of RaycastHit2D")]
        [SerializeField]
		private InstanceParameter hits;

		public override void OnStateEnter()
		{
			base.OnStateEnter();

			PerformRayCast();
		}

		public override void OnStateUpdated()
		{
			base.OnStateUpdated();

			if (everyFrame)
				PerformRayCast();
		}

		private void PerformRayCast()
		{
			// A new array is stored each run. It is empty, not null, when the ray hits nothing.
			hits.Value = Physics2D.RaycastAll(origin, direction, maxDistance, layerMask, minDepth, maxDepth);
		}
	}
}
