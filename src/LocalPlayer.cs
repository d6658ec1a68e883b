/*
 * The local player's money and shop promotion state. Each money type's balance is kept in the
 * player prefs under the name CurrencyUtils gives it. The current deal promotion is stored by its
 * SKU and looked up among the promotion deals in the game settings; it runs for its deal's duration
 * from the moment it was set. Upgrading a costume's skill for coins takes the upgrade's price and
 * raises CostumeUpgradeEvent; the skill the next free upgrade goes to is kept too.
 */
using System;

using CYVATRA.Events.Costumes;
using CYVATRA.Game.Costumes;
using elbeRo.EventSystems;

using CYVATRA.Platform.IAP.Components;
using CYVATRA.GameLogic;
using CYVATRA.Platform.IAP;

using elbeRo.General;
using elbeRo.Platform;

using SpilGames.Unity.Helpers.PlayerData;

public static class LocalPlayer
{
	public static int GetCredits(MoneyType type)
	{
		return PlayerPrefsManager.GetInt(CurrencyUtils.GetMoneyPlayerPrefName(type));
	}

	public static void AddCredits(int amount, MoneyType type, PlayerDataUpdateReasons reason, string location)
	{
		PlayerPrefsManager.SetInt(CurrencyUtils.GetMoneyPlayerPrefName(type), GetCredits(type) + amount);
	}

	public static int LastShownPromotionIndex
	{
		get { return PlayerPrefsManager.GetInt("Promotion.LastShownIndex", -1); }
		set { PlayerPrefsManager.SetInt("Promotion.LastShownIndex", value); }
	}

	public static IAPItemSettings CurrentDealPromotion
	{
		get
		{
			string sku = PlayerPrefsManager.GetString("Promotion.CurrentDeal", string.Empty);
			return GameSettings.OrderedPromotionDeals.Find(d => d.Sku == sku);
		}
		set
		{
			PlayerPrefsManager.SetString("Promotion.CurrentDeal", value ? value.Sku : string.Empty);
			PlayerPrefsManager.SetObject("Promotion.DealStart", DateTime.Now);
		}
	}

	public static TimeSpan DealRemainingTime
	{
		get
		{
			IAPItemSettings deal = CurrentDealPromotion;
			if (deal == null)
				return TimeSpan.Zero;
			DateTime start = PlayerPrefsManager.GetObject("Promotion.DealStart", DateTime.Now);
			return start + deal.GetComponent<PromotionDealComponent>().Duration - DateTime.Now;
		}
	}

	public static bool DealPromotionActive
	{
		get { return ShouldShowDealPromotion && DealRemainingTime.TotalSeconds > 0; }
	}

	private static TimeTracker dealPromotionTimer;

	public static TimeTracker DealPromotionTimer
	{
		get
		{
			if (dealPromotionTimer == null && DealPromotionActive)
				dealPromotionTimer = new TimeTracker(DateTime.Now, 1);
			return dealPromotionTimer;
		}
	}

	public static bool ShouldShowDealPromotion
	{
		get { return CurrentDealPromotion != null; }
	}

	public static bool ShouldShowPackPromotion
	{
		get { return GameSettings.OrderedPromotionItems.Count > 0; }
	}

	/// <summary>The IAP item of the unlockable that the current deal promotion sells.</summary>
	public static IAPItemSettings CurrentDealPromotionTarget
	{
		get { return CurrentDealPromotion.GetComponent<PromotionDealComponent>().TargetUnlockable.IapItem; }
	}

	public static Skill CurrentFreeUpgrade
	{
		get { return (Skill)PlayerPrefsManager.GetInt("Upgrade.CurrentFree", (int)Skill.None); }
		set { PlayerPrefsManager.SetInt("Upgrade.CurrentFree", (int)value); }
	}

	public static UpgradeError TryUpgradeSpeed(CostumeItem costume)
	{
		return TryUpgrade(costume, Skill.Speed, costume.GetNextSpeedUpgradeCosts(), costume.UpgradeSpeed);
	}

	public static UpgradeError TryUpgradeAirTime(CostumeItem costume)
	{
		return TryUpgrade(costume, Skill.Airtime, costume.GetNextAirTimeUpgradeCosts(), costume.UpgradeAirTime);
	}

	private static UpgradeError TryUpgrade(CostumeItem costume, Skill skill, int costs, Action upgrade)
	{
		if (costs <= 0)
			return UpgradeError.MaxReached;
		if (GetCredits(MoneyType.Coin) < costs)
			return UpgradeError.NotEnoughCredits;
		AddCredits(-costs, MoneyType.Coin, PlayerDataUpdateReasons.ItemBought, costume.name);
		upgrade();
		EventSystem.Instance.Raise(new CostumeUpgradeEvent { Costume = costume, Skill = skill });
		return UpgradeError.None;
	}
}
