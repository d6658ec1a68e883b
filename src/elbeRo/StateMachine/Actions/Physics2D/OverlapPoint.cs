/*
 * Finds the 2D colliders at a point that pass a ContactFilter2D and stores them as an exactly
 * sized array. The check runs on state entry. It repeats each update only while everyFrame is set.
 */
namespace elbeRo.StateMachine.Actions.Physics2D
{
	using elbeRo.Attributes;
    using elbeRo.StateMachine;
    using elbeRo.StateMachine.Parameters;
    using UnityEngine;
    using System;

    /// <summary>
    /// Checks if a collider overlaps a point in space.
    /// </summary>
	[UnityEngine.HelpURLAttribute("https://docs.unity3d.com/ScriptReference/Physics2D.OverlapPoint.html")]
    [UnityEngine.AddComponentMenu("Physics2D/Physics2D: OverlapPoint")]
    public sealed class OverlapPoint : SerializedAction, IStateMachineAction
	{
		[SerializeField]
        private Vector2Parameter point;

        [SerializeField]
        private ContactFilter2D contactFilter;

		[SerializeField]
		private bool everyFrame;

		[Parameter(AllowedType = Parameters.ParameterAttribute.Type.ParameterReference)]
		[Tooltip("The result is a collider.")]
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
            Collider2D[] c = new Collider2D[16];
			int count;
			// A result equal to the buffer size may mean truncation, so the buffer doubles and the
			// query reruns. With exactly 16 hits, the retry with 32 returns 16 and the loop stops.
			// With none, the array is resized to empty.
			while ((count = Physics2D.OverlapPoint(point, contactFilter, c)) == c.Length)
				c = new Collider2D[c.Length * 2];
			Array.Resize(ref c, count);
			colliders.Value = c;
		}
	}
}
