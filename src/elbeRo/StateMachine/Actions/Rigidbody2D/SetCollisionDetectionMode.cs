/*
 * Switches the body's collision detection mode on state entry to the mode chosen in the inspector.
 */
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Rigidbody2D
{
    /// <summary>
    /// https://docs.unity3d.com/ScriptReference/Rigidbody2D-collisionDetectionMode.html
    /// </summary>
    [AddComponentMenu("Rigidbody2D/Rigidbody2D: Set Collision Detection Mode")]
    [HelpURL("https://docs.unity3d.com/ScriptReference/Rigidbody2D-collisionDetectionMode.html")]
    public sealed class SetCollisionDetectionMode : AbstractRigidbody2DAction
    {
        /// <summary>
        /// A plain enum field rather than a parameter, so it cannot be bound at run time;
        /// initialized to Continuous.
        /// </summary>
        [SerializeField]
        private CollisionDetectionMode2D collisionDetectionMode = CollisionDetectionMode2D.Continuous;

        public override void OnStateEnter()
        {
            base.OnStateEnter();
            if (Rigidbody2D)
            {
                Rigidbody2D.collisionDetectionMode = collisionDetectionMode;
            }
        }
    }
}
