/*
 * Values that are kept locally and mirrored to the cloud copy. Each read and write merges the
 * local value with the cloud copy through the callback the caller passes, so the caller decides
 * which side wins. No cloud service is reached here, so the cloud copy is kept beside the local
 * value in the player prefs, under the key with a "Cloud." prefix.
 */
using elbeRo.Platform;

using UnityEngine;

public static class CloudSave
{
	private const string Cloud = "Cloud.";

	public static int GetInt(string key, System.Func<int, int, int> merge, int defaultValue = 0)
	{
		return merge(PlayerPrefsManager.GetInt(key, defaultValue), PlayerPrefsManager.GetInt(Cloud + key, defaultValue));
	}

	public static void SetInt(string key, int value, System.Func<int, int, int> merge)
	{
		int merged = merge(value, PlayerPrefsManager.GetInt(Cloud + key, value));
		PlayerPrefs.SetInt(key, merged);
		PlayerPrefs.SetInt(Cloud + key, merged);
	}

	public static bool GetBool(string key, System.Func<bool, bool, bool> merge, bool defaultValue = false)
	{
		return merge(PlayerPrefsManager.GetBool(key, defaultValue), PlayerPrefsManager.GetBool(Cloud + key, defaultValue));
	}

	public static void SetBool(string key, bool value, System.Func<bool, bool, bool> merge)
	{
		bool merged = merge(value, PlayerPrefsManager.GetBool(Cloud + key, value));
		PlayerPrefsManager.SetBool(key, merged);
		PlayerPrefsManager.SetBool(Cloud + key, merged);
	}

	/// <summary>Strings have no merge: the last one written, locally or to the cloud, wins.</summary>
	public static string GetString(string key, string defaultValue)
	{
		return PlayerPrefsManager.GetString(Cloud + key, PlayerPrefsManager.GetString(key, defaultValue));
	}

	public static void SetString(string key, string value)
	{
		PlayerPrefsManager.SetString(key, value);
		PlayerPrefsManager.SetString(Cloud + key, value);
	}
}
