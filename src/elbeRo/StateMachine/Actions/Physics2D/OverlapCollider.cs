/*
 * Lists every collider overlapping a given GameObject's Collider2D, filtered by a ContactFilter2D,
 * and stores them in a state-machine parameter. The collider is looked up once on entry and reused
 * by every later check. Entry runs the check once, and updates repeat it only with everyFrame.
 */
namespace elbeRo.StateMachine.Actions.Physics2D
{
	using elbeRo.Attributes;
    using elbeRo.StateMachine;
    using elbeRo.StateMachine.Parameters;
    using UnityEngine;
	using System;

	/// <summary>
	/// Checks if a collider intersects other colliders.
	/// </summary>
	[UnityEngine.HelpURLAttribute("https://docs.unity3d.com/ScriptReference/Physics2D.OverlapCollider.html")]
    [UnityEngine.AddComponentMenu("Physics2D/Physics2D: OverlapCollider")]
    public sealed class OverlapCollider : SerializedAction, IStateMachineAction
	{
		[SerializeField]
        private GameObjectParameter collider;

        [SerializeField]
        private ContactFilter2D contactFilter;

		[SerializeField]
		private bool everyFrame;

        [Parameter(AllowedType = Parameters.ParameterAttribute.Type.ParameterReference)]
		[Tooltip("The result is a collider.")]
        [SerializeField]
        private InstanceParameter colliders;

		private Collider2D cachedCollider;

		public override void OnStateEnter()
		{
			base.OnStateEnter();

            // The GameObject must carry a Collider2D at entry. Changing the parameter while the
            // state is active has no effect until the state is entered again.
            cachedCollider = collider.Value.GetComponent<Collider2D>();
			PerformCheckCollider();
		}

		public override void OnStateUpdated()
		{
			base.OnStateUpdated();

			if (everyFrame)
				PerformCheckCollider();
		}

		private void PerformCheckCollider()
		{
			// The query fills at most the buffer length, so a full buffer may mean results were
			// cut off. The loop doubles the buffer and retries until a count below capacity shows
			// all were returned. For example, with 20 overlaps, 16 fills the buffer, the retry
			// with 32 returns 20, and the array is trimmed to 20.
			Collider2D[] results = new Collider2D[16];
			int count;
			while ((count = Physics2D.OverlapCollider(cachedCollider, contactFilter, results)) == results.Length)
				results = new Collider2D[results.Length * 2];
			Array.Resize(ref results, count);
			colliders.Value = results;
		}
	}
}
