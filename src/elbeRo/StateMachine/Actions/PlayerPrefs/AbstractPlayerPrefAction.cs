/*
 * Holds the fields shared by the preference getters: the key to read and an optional secret, both
 * passed on to PlayerPrefsManager.
 */
namespace elbeRo.StateMachine.Actions.PlayerPrefs
{
    using UnityEngine;
    using elbeRo.Platform;
    using elbeRo.StateMachine;
    using elbeRo.StateMachine.Parameters;

	public abstract class AbstractPlayerPrefAction : SerializedAction, IStateMachineAction
	{
        [SerializeField]
        protected StringParameter key;

        [SerializeField, Parameter(Optional = ParameterAttribute.OptionalType.Optional)]
        protected StringParameter encyptionSecret;
	}
}
