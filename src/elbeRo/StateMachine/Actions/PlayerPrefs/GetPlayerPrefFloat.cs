/*
 * Reads a float preference by key, with an optional default and optional secret, into a
 * state-machine parameter. The read happens only on state entry, with no per-frame refresh.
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
	[UnityEngine.AddComponentMenu("PlayerPrefs/PlayerPrefs: Get Float")]
	public sealed class GetPlayerPrefFloat : AbstractPlayerPrefAction
	{
		[Parameter(Optional = ParameterAttribute.OptionalType.Optional)]
        [SerializeField]
		private FloatParameter defaultValue;

		[Parameter(AllowedType = Parameters.ParameterAttribute.Type.ParameterReference)]
		[SerializeField]
        private FloatParameter result;

		public override void OnStateEnter()
		{
			base.OnStateEnter();

			// Key, default and secret go to PlayerPrefsManager.GetFloat, and the returned float
			// overwrites result.
			result.Value = PlayerPrefsManager.GetFloat(key, defaultValue, encyptionSecret);
		}
	}
}
