/*
 * Sets, once on state entry, which layers a chosen layer collides with in 2D physics.
 */
namespace elbeRo.StateMachine.Actions.Physics2D
{
    using elbeRo.Attributes;
    using elbeRo.StateMachine;
    using elbeRo.StateMachine.Parameters;
    using UnityEngine;
    using UnityEngine.SceneManagement;

    /// <summary>
    /// Sets the collision layer mask of a layer.
    /// </summary>
	[UnityEngine.HelpURLAttribute("https://docs.unity3d.com/ScriptReference/Physics2D.SetCollisionLayerMask.html")]
    [UnityEngine.AddComponentMenu("Physics2D/Physics2D: Set Collision LayerMask")]
    public sealed class SetCollisionLayerMask : SerializedAction, IStateMachineAction
    {
        [SerializeField, LayerField]
        private int layer;

        /// <summary>
        /// Each set bit names a layer that layer will collide with; an empty mask stops it
        /// colliding with any layer.
        /// </summary>
        [SerializeField, LayerField]
        private LayerMask layerMask;

        public override void OnStateEnter()
        {
            base.OnStateEnter();

            // The setting is global and outlives the state. This action does not restore the
            // previous mask when the state ends.
            Physics2D.SetLayerCollisionMask(layer, layerMask);
        }
    }
}
