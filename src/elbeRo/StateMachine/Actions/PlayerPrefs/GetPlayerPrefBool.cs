/*
 * Reads a boolean preference by key, with an optional default and optional secret, and writes it
 * into a state-machine parameter. The read happens only once, on state entry.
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
	[UnityEngine.AddComponentMenu("PlayerPrefs/PlayerPrefs: Get Bool")]
	public sealed class GetPlayerPrefBool : AbstractPlayerPrefAction
	{
		/// <summary>
		/// Optional; when left unset it is still passed through to PlayerPrefsManager as the
		/// fallback.
		/// </summary>
		[Parameter(Optional = ParameterAttribute.OptionalType.Optional)]
        [SerializeField]
		private BoolParameter defaultValue;

		[Parameter(AllowedType = Parameters.ParameterAttribute.Type.ParameterReference)]
        [SerializeField]
		private BoolParameter result;

		public override void OnStateEnter()
		{
			base.OnStateEnter();

			// Key, default and secret are all handed to PlayerPrefsManager.GetBool, and the return
			// value is written to result.
			result.Value = PlayerPrefsManager.GetBool(key, defaultValue, encyptionSecret);
		}
    }
}
