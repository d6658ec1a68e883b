/*
 * Reports the body's center of mass in world coordinates, once on state entry and then on each
 * state update when everyFrame is set.
 */
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Rigidbody2D
{
    /// <summary>
    /// https://docs.unity3d.com/ScriptReference/Rigidbody2D-worldCenterOfMass.html
    /// </summary>
    [AddComponentMenu("Rigidbody2D/Rigidbody2D: Get World Center Of Mass")]
    [HelpURL("https://docs.unity3d.com/ScriptReference/Rigidbody2D-worldCenterOfMass.html")]
    public sealed class GetWorldCenterOfMass : AbstractRigidbody2DAction
    {
        [Parameters.Parameter(AllowedType = Parameters.ParameterAttribute.Type.ParameterReference)]
        [SerializeField]
        private Parameters.Vector2Parameter worldCenterOfMass;
        [SerializeField]
        private bool everyFrame;

        public override void OnStateEnter()
        {
            base.OnStateEnter();

            if (Rigidbody2D)
            {
                // Unlike the local centerOfMass written by SetCenterOfMass, this value already
                // includes the body's position and rotation, so it moves as the body moves.
                worldCenterOfMass.Value = Rigidbody2D.worldCenterOfMass;
            }
        }

        public override void OnStateUpdated()
        {
            base.OnStateUpdated();
            // The whole block is skipped while everyFrame is false.
            if (everyFrame && Rigidbody2D)
            {
                worldCenterOfMass.Value = Rigidbody2D.worldCenterOfMass;
            }
        }
    }
}
