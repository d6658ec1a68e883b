/*
 * Writes the name of the currently active scene into a string parameter on state entry and, while
 * everyFrame is true, on state updates.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace elbeRo.StateMachine.Actions.Scene 
{
    /// <summary>
    /// It uses no physics body, so it derives from SerializedAction and reads the scene without any
    /// body check.
    /// </summary>
    [AddComponentMenu("Scene/Scene: Get Active Scene Name")]
    public class GetActiveSceneName : SerializedAction, IStateMachineAction
    {
        /// <summary>
        /// Scene fetched.
        /// </summary>
        [SerializeField]
        private Parameters.StringParameter scene;

        /// <summary>
        /// Should this action be executed every frame?
        /// Defaults to false.
        /// </summary>
        [SerializeField]
        private Parameters.BoolParameter everyFrame = false;

        public override void OnStateEnter()
        {
            base.OnStateEnter();
            scene.Value = SceneManager.GetActiveScene().name;
        }

        public override void OnStateUpdated()
        {
            base.OnStateUpdated();
            // everyFrame is a parameter, so its Value is read on each update and can change while
            // the state runs.
            if (everyFrame.Value)
            {
                scene.Value = SceneManager.GetActiveScene().name;
            }
        }
    }
}
