/*
 * Casts a 2D ray from an origin along a direction and stores the first hit in a state-machine
 * parameter. The ray is limited by distance, layer mask and Z range. It is cast once on entering
 * the state. Each update repeats it only while everyFrame is set.
 */
namespace elbeRo.StateMachine.Actions.Physics2D
{
	using elbeRo.Attributes;
	using elbeRo.StateMachine;
	using elbeRo.StateMachine.Parameters;
	using UnityEngine;
    using UnityEngine.SceneManagement;

    /// <summary>
    /// Casts a ray from a position origin into the direction direction @maxDistance long collecting potential blocking objects only in the layers defined by layerMask.
    /// </summary>
	[UnityEngine.HelpURLAttribute("https://docs.unity3d.com/ScriptReference/Physics2D.Raycast.html")]
    [UnityEngine.AddComponentMenu("Physics2D/Physics2D: Raycast")]
    public sealed class Raycast : SerializedAction, IStateMachineAction
	{
		[SerializeField]
		private Vector2Parameter origin;
		[SerializeField]
		private Vector2Parameter direction;
		/// <summary>
		/// Infinity lets the ray travel without a length limit unless this is set.
		/// </summary>
		[SerializeField]
		private FloatParameter maxDistance = Mathf.Infinity;
		[SerializeField]
		private LayerMask layerMask = ~0;
		/// <summary>
		/// Together with maxDepth this Z range accepts every collider depth by default.
		/// </summary>
		[SerializeField]
		private FloatParameter minDepth = -Mathf.Infinity;
		[SerializeField]
		private FloatParameter maxDepth = Mathf.Infinity;
		[SerializeField]
		private bool everyFrame;

		[Parameter(AllowedType = Parameters.ParameterAttribute.Type.ParameterReference)]
        [SerializeField]
		private InstanceParameter hitInfo;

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
			// A RaycastHit2D is stored whether or not anything is hit. On a miss its collider is
			// null, so check that rather than the value.
			hitInfo.Value = Physics2D.Raycast(origin, direction, maxDistance, layerMask, minDepth, maxDepth);
		}
	}
}
