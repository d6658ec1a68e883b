/*
 * A dolphin costume in the shop: its id, coin price, speed and air time, how it can be unlocked
 * and its try-out state. Ownership is a cloud-saved flag that stays true once set; a costume owned
 * from the start counts as unlocked. The try-out flags are kept in the player prefs. As a prize it
 * shows its preview image and is unlocked. Speed and air time grow by upgrades, kept in the player
 * prefs, up to the settings' maximum; the next upgrade's price comes from the settings. A costume
 * bought after its try-out costs less by the settings' try-out discount.
 */
using CYVATRA.Game.Dolphin;
using CYVATRA.GameLogic;
using CYVATRA.Level;
using CYVATRA.Shop.Packages.Unlockables;
using CYVATRA.Show;

using elbeRo.Platform;

using UnityEngine;

namespace CYVATRA.Game.Costumes
{
    public class CostumeItem : AbstractPrizeItem
    {
        [SerializeField]
        private int coinPrice;
        [SerializeField]
        private float speed;
        [SerializeField]
        private float airTime;
        [SerializeField]
        private bool initiallyOwned;
        [SerializeField]
        private bool unlockedByIAP;
        [SerializeField]
        private bool unlockedByVideo;
        [SerializeField]
        private bool unlockedExclusive;
        [SerializeField]
        private bool canTryOut;
        [SerializeField]
        private bool canBeTemptOffer;
        [SerializeField]
        private SerializedSprite previewImage;
        [SerializeField]
        private DolphinCostume costumePrefab;

        public int CostumeId { get { return Id; } }
        public string CostumeName { get { return name; } }
        public int CoinPrice { get { return UseTryOutDiscount ? Mathf.RoundToInt(coinPrice * (1f - GameSettings.TryOutCostumeDiscount)) : coinPrice; } }
        public float Speed { get { return PlayerPrefsManager.GetFloat(Key("Speed"), speed); } }
        public float AirTime { get { return PlayerPrefsManager.GetFloat(Key("AirTime"), airTime); } }
        public bool UseTryOutDiscount { get; set; }

        /// <summary>The costume's model. Models are art that isn't shipped here: a costume without one gets a blank model.</summary>
        public DolphinCostume CostumePrefab
        {
            get
            {
                if (!costumePrefab)
                {
                    var model = new GameObject(name + " model");
                    model.SetActive(false);
                    costumePrefab = model.AddComponent<DolphinCostume>();
                }
                return costumePrefab;
            }
        }

        /// <summary>Green when the costume is as fast as the selected level recommends, red when slower.</summary>
        public Color GetSpeedLabelColor
        {
            get
            {
                var level = LevelManager.CurrentSelectedLevel as RegularLevelData;
                return !level || Speed >= level.RecommendedSpeed ? Color.green : Color.red;
            }
        }
        public bool InitiallyOwned { get { return initiallyOwned; } }
        public bool UnlockedByIAP { get { return unlockedByIAP; } }
        public bool UnlockedByVideo { get { return unlockedByVideo; } }
        public bool UnlockedExclusive { get { return unlockedExclusive; } }
        public bool CanTryOut { get { return canTryOut; } }
        public SerializedSprite PreviewImage { get { return previewImage; } }
        public override SerializedSprite PrizeIcon { get { return previewImage; } }

        /// <summary>A tempt offer is a locked costume marked for it whose offer wasn't shown yet.</summary>
        public bool CanBeTemptOffer { get { return canBeTemptOffer && !IsUnlocked && !TemptBuyOfferShown; } }

        public bool CanAfford { get { return LocalPlayer.GetCredits(MoneyType.Coin) >= CoinPrice; } }

        /// <summary>The price of the next speed upgrade; 0 at the maximum.</summary>
        public int GetNextSpeedUpgradeCosts()
        {
            return Speed < GameSettings.MaxUpgradeableSpeed ? GameSettings.GetUpgradeCosts(Speed + GameSettings.SkillIncreasePerUpgrade) : 0;
        }

        public int GetNextAirTimeUpgradeCosts()
        {
            return AirTime < GameSettings.MaxUpgradeableAirTime ? GameSettings.GetUpgradeCosts(AirTime + GameSettings.SkillIncreasePerUpgrade) : 0;
        }

        public void UpgradeSpeed()
        {
            PlayerPrefsManager.SetFloat(Key("Speed"), Upgraded(Speed, GameSettings.MaxUpgradeableSpeed));
        }

        public void UpgradeAirTime()
        {
            PlayerPrefsManager.SetFloat(Key("AirTime"), Upgraded(AirTime, GameSettings.MaxUpgradeableAirTime));
        }

        /// <summary>One step up, rounded to hundredths so that ten steps of 0.1 make exactly 1.</summary>
        private static float Upgraded(float value, float max)
        {
            return System.Math.Min(max, (float)System.Math.Round(value + GameSettings.SkillIncreasePerUpgrade, 2));
        }

        public override bool IsUnlocked
        {
            get { return initiallyOwned || CloudSave.GetBool(Key("Unlocked"), (local, cloud) => local || cloud); }
            set { CloudSave.SetBool(Key("Unlocked"), value, (target, cloud) => target || cloud); }
        }

        public bool UsedTryOut
        {
            get { return PlayerPrefsManager.GetBool(Key("UsedTryOut")); }
            set { PlayerPrefsManager.SetBool(Key("UsedTryOut"), value); }
        }

        public bool TemptBuyOfferShown
        {
            get { return PlayerPrefsManager.GetBool(Key("TemptBuyOfferShown")); }
            set { PlayerPrefsManager.SetBool(Key("TemptBuyOfferShown"), value); }
        }

        public bool WasShownAsRecommendedCostume
        {
            get { return PlayerPrefsManager.GetBool(Key("ShownAsRecommended")); }
            set { PlayerPrefsManager.SetBool(Key("ShownAsRecommended"), value); }
        }

        private string Key(string state)
        {
            return "Costume." + CostumeId + "." + state;
        }

        public override void UnlockPrizeItem(int amount)
        {
            IsUnlocked = true;
        }
    }
}
