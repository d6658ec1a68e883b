/*
 * A costume offered for a limited time after a given level. The offer starts when it is first
 * shown: its end time, start plus duration, is saved in the player prefs, so it keeps counting
 * down across sessions and expires once that time has passed.
 */
using System;

using CYVATRA.Game.Costumes;

using elbeRo.Platform;

using UnityEngine;

public class ShopLimitedItem : ScriptableObject
{
	[SerializeField]
	private int id;
	[SerializeField]
	private CostumeItem costume;
	[SerializeField]
	private int showOnLevelFinished;
	[SerializeField]
	private bool showInFirstWorldToo;
	[SerializeField]
	[elbeRo.Attributes.TimeSpan]
	private float duration;

	public int Id { get { return id; } }
	public CostumeItem Costume { get { return costume; } }
	public int ShowOnLevelFinished { get { return showOnLevelFinished; } }
	public bool ShowInFirstWorldToo { get { return showInFirstWorldToo; } }
	public bool OwnsCostumeAlready { get { return costume && costume.IsUnlocked; } }
	public bool IsStarted { get { return PlayerPrefs.HasKey(EndTimeKey); } }

	/// <summary>Time until the offer ends; zero before it has started.</summary>
	public TimeSpan TimeLeft
	{
		get { return IsStarted ? PlayerPrefsManager.GetObject<DateTime>(EndTimeKey) - DateTime.Now : TimeSpan.Zero; }
	}

	/// <summary>Starts the countdown; an offer already started keeps its end time.</summary>
	public void StartOffer()
	{
		if (!IsStarted)
		{
			PlayerPrefsManager.SetObject(EndTimeKey, DateTime.Now + TimeSpan.FromSeconds(duration));
		}
	}

	public bool IsDurationExceeded()
	{
		return IsStarted && TimeLeft <= TimeSpan.Zero;
	}

	/// <summary>True while the started offer has some time left, but no more than the given seconds.</summary>
	public bool IsTimeLeft(float seconds)
	{
		return IsStarted && TimeLeft > TimeSpan.Zero && TimeLeft.TotalSeconds <= seconds;
	}

	private string EndTimeKey { get { return "LimitedItem.EndTime_" + id; } }
}
