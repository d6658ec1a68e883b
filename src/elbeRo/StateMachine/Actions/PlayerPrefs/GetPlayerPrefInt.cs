/*
 * Reads an integer preference by key into a state-machine parameter. It takes an optional default
 * and an optional secret, and reads once on state entry with no per-frame update.
 */
namespace elbeRo.StateMachine.Actions.PlayerPrefs
{
    using UnityEngine;
    using elbeRo.Platform;
    using elbeRo.StateMachine;
    using elbeRo.StateMachine.Parameters;

    /// <summary>
    /// Gets the value corresponding to key in the preferences file.
	/// If a value is not yet defined for this key, defaultValue will be assigned.
    /// </summary>
	[UnityEngine.AddComponentMenu("PlayerPrefs/PlayerPrefs: Get Int")]
	public sealed class GetPlayerPrefInt : AbstractPlayerPrefAction
	{
		[Parameter(Optional = ParameterAttribute.OptionalType.Optional)]
        [SerializeField]
		private IntParameter defaultValue;

        [SerializeField, Parameter(AllowedType = Parameters.ParameterAttribute.Type.ParameterReference)]
        private IntParameter result;

		public override void OnStateEnter()
		{
			base.OnStateEnter();

			// Key, default and secret are passed to PlayerPrefsManager.GetInt, whose return value
			// is assigned to result.
			result.Value = PlayerPrefsManager.GetInt(key, defaultValue, encyptionSecret);
		}
	}
}
