/*
 * Holds the game's tuning data in one ScriptableObject and serves it through mostly static getters
 * on a lazily loaded singleton. Instance loads the asset named GameSettings from Resources on
 * first use, and every static getter reads through it. Besides plain pass-through values, a few
 * helpers turn input into table lookups: skill values into upgrade prices, spin days into costume
 * values, star counts into coins, satisfaction into stars, and names into typed item lists.
 */
using elbeRo.Data;
using elbeRo.Extensions;
using CYVATRA.Platform.IAP;
using CYVATRA.Platform.SeasonEvents;
using CYVATRA.Shop.Packages;
using CYVATRA.UI.Dialogues.PrizeWheel;
using System;
using System.Collections.Generic;
using System.Linq;
using UI = CYVATRA.UI;
using UnityEngine;
using UnityEngine.Events;

namespace CYVATRA.GameLogic
{
    /// <summary>
    /// Pairs a name with an item list so that TryGetList can find the list by that name.
    /// </summary>
    [Serializable]
    public class ListMapping
    {
        public string name;
        public CYVATRA.Shop.FilteredList list;
    }

    public class GameSettings : ScriptableObject
    {
        private static GameSettings instance;

        [SerializeField, Header("Build Feature Switches")]
        private FeatureSwitch showChristmasItems;
        [SerializeField]
        private FeatureSwitch allowEarlyUnlockLevel;
        [SerializeField]
        private FeatureSwitch enableRecommendedStats;
        [SerializeField]
        private FeatureSwitch saveParentalGateSuccess;
        [SerializeField]
        private FeatureSwitch allowFreeSkillUpgrades;
        [SerializeField]
        private FeatureSwitch showSurpriseChest;
        [SerializeField]
        private FeatureSwitch dressUpEnabled;
        [SerializeField]
        private FeatureSwitch enableCrossPromotion;
        [SerializeField]
        private FeatureSwitch enableRemoveAds;

        /// <summary>
        /// Hidden in the Inspector but still serialized; in this class only TryGetList reads it.
        /// </summary>
        [SerializeField, HideInInspector, Header("Ordered Lists")]
        private List<ListMapping> listMappings;

        [Header("Rewarded Video Limits"), SerializeField]
        private List<RewardedVideoLimits> rewardedVideoLimits;

        /// <summary>
        /// Indexed by GetUpgradeCosts: entry 0 is for a target skill of 0.1, then one entry for
        /// each further 0.1 step.
        /// </summary>
        [SerializeField, Header("Costume Upgrades")]
        private int[] skillUpgradeCosts;

        [SerializeField]
        private PrizeWheelRewardSlot[] prizeWheelRewards;

        [SerializeField]
        private float[] dailySpinCostumeValues;

        [Header("Between Level Promotion"), elbeRo.Attributes.ReorderableList(true, true, true, true), SerializeField]
        private List<LevelCompletePromotion> promotionTypeOrder;

        [elbeRo.Attributes.ReorderableList(true, true, true, true), SerializeField]
        private List<BasicPackage> orderedPromotionItems;

        [elbeRo.Attributes.ReorderableList(true, true, true, true), SerializeField]
        private List<IAPItemSettings> orderedPromotionDeals;

        [SerializeField, Header("General Settings")]
        private int targetFramerate = 60;
        [SerializeField]
        private bool activateRestoreHack = true;
        [SerializeField]
        private bool activateDeviceIdWorkaround = true;
        [SerializeField]
        private bool activateScreenRotation = true;

        [SerializeField, Header("Coin Rewards")]
        private int rewardedVideoCoins = 500;

        [SerializeField]
        private int facebookButtonCoins = 150;

        /// <summary>
        /// Indexed by star count, so with the defaults 2 stars pay 15 coins.
        /// </summary>
        [SerializeField]
        private int[] levelStarCoins = new int[] { 0, 5, 15, 25 };

        /// <summary>
        /// Minimum satisfaction for each star count by index; GetStarsBySatisfaction returns the
        /// highest index whose value is met.
        /// </summary>
        [SerializeField]
        private int[] audienceStarValues = new int[] { 0, 50, 80, 100 };

        /// <summary>
        /// Stored in seconds: 3600 / 2 is 1800, half an hour, which CoinModeCooldown turns into a
        /// TimeSpan.
        /// </summary>
        [SerializeField, Header("Coin Mode"), elbeRo.Attributes.TimeSpan]
        private float coinModeCooldown = 3600 / 2;
        [SerializeField, Range(0, 1.1f)]
        private float maxFreeUpgradeValue = .6f;
        [SerializeField]
        private float maxUpgradeableSpeed = 1f;
        [SerializeField]
        private float maxUpgradeableAirTime = 1f;
        [SerializeField]
        private float skillIncreasePerUpgrade = .1f;

        [SerializeField, Header("Surprise Chest"), Range(0, 1.1f)]
        private float maxStatsForSurpriseChest = .7f;

        [SerializeField]
        private int surpriseChestCoinReward = 1000;
        [SerializeField]
        private int surpriseChestNoVideoCoinReward = 500;
        [SerializeField, Range(0, 1f)]
        private float costumePropability = .5f;

        [SerializeField, Header("Prize Wheel"), elbeRo.Attributes.TimeSpan]
        private float freeSpinDuration = 3600 / 2;
        /// <summary>
        /// 30 * 10 gives a first delay of 300 seconds, or five minutes, which FreeSpinInitialDelay
        /// reads as a TimeSpan.
        /// </summary>
        [SerializeField, elbeRo.Attributes.TimeSpan]
        private float freeSpinInitialDelay = 30 * 10;

        [Header("Try Outfit Data"), SerializeField]
        private float tryOutSpeedThreshold = 0.5f;
        [SerializeField]
        private float tryOutAirtimeThreshold = 0.5f;
        [SerializeField, Range(0, 1)]
        private float tryOutCostumeDiscount = .25f;
        [SerializeField]
        private int tryOutsPerDay = 5;

        [SerializeField]
        private int levelsForCrossPromotion = 5;

        public static GameSettings Instance
        {
            get
            {
                // Unity's overloaded bool check also treats a destroyed instance as missing, so in
                // that case the asset is loaded again.
                if (!instance)
                {
                    instance = Resources.Load<GameSettings>("GameSettings");
                    if (!instance)
                    {
                        // With no asset in Resources, an in-memory instance holding the field
                        // defaults is used instead; HideAndDontSave keeps it hidden, unsaved and
                        // safe from Resources.UnloadUnusedAssets.
                        instance = CreateInstance<GameSettings>();
                        instance.hideFlags = HideFlags.HideAndDontSave;
                    }
                }

                return instance;
            }
        }

        public int TargetFramerate
        {
            get
            {
                return targetFramerate;
            }
        }

        public bool ActivateRestoreHack
        {
            get
            {
                return activateRestoreHack;
            }
        }

        public bool ActivateDeviceIdWorkaround
        {
            get
            {
                return activateDeviceIdWorkaround;
            }
        }

        public bool ActivateScreenRotation
        {
            get
            {
                return activateScreenRotation;
            }
        }

        public SeasonEvent ActiveSeason
        {
            get
            {
                // Fixed at None, so GetActiveSeasonEventSettings always looks up the None entry.
                return SeasonEvent.None;
            }
        }

        public static TimeSpan FreeSpinInitialDelay
        {
            get
            {
                // The fields hold seconds; this getter and the other TimeSpan getters convert them
                // on every read.
                return TimeSpan.FromSeconds(Instance.freeSpinInitialDelay);
            }
        }

        public static TimeSpan FreeSpinDuration
        {
            get
            {
                return TimeSpan.FromSeconds(Instance.freeSpinDuration);
            }
        }

        public static float TryOutSpeedThreshold { get { return Instance.tryOutSpeedThreshold; } }
        public static float TryOutAirtimeThreshold { get { return Instance.tryOutAirtimeThreshold; } }
        public static float TryOutCostumeDiscount { get { return Instance.tryOutCostumeDiscount; } }
        public static int TryOutsPerDay { get { return Instance.tryOutsPerDay; } }
        /// <summary>
        /// Like every feature-switch getter here, this reads only the android flag of its switch.
        /// </summary>
        public static bool ShowChristmasItems { get { return Instance.showChristmasItems.android; } }
        /// <summary>
        /// The interval equals the number of entries in the promotion order; for example, three
        /// promotion types give 3.
        /// </summary>
        public static int ShowPromotionInterval { get { return Instance.promotionTypeOrder.Count; } }
        public static List<LevelCompletePromotion> PromotionTypeOrder { get { return Instance.promotionTypeOrder; } }
        public static List<BasicPackage> OrderedPromotionItems { get { return Instance.orderedPromotionItems; } }
        public static List<IAPItemSettings> OrderedPromotionDeals { get { return Instance.orderedPromotionDeals; } }

        public static bool AnyPromotionBought
        {
            get
            {
                // Returns false on an empty list and stops at the first unlocked item.
                for (int i = 0; i < Instance.orderedPromotionItems.Count; i++)
                {
                    if (Instance.orderedPromotionItems[i].IsUnlocked)
                        return true;
                }

                return false;
            }
        }

        public static bool AllowEarlyUnlockLevel { get { return Instance.allowEarlyUnlockLevel.android; } }
        public static bool EnableRecommendedStats { get { return Instance.enableRecommendedStats.android; } }
        public static bool SaveParentalGateSuccess { get { return Instance.saveParentalGateSuccess.android; } }
        public static float MaxFreeUpgradeValue { get { return Instance.maxFreeUpgradeValue; } }
        public static bool AllowFreeSkillUpgrades { get { return Instance.allowFreeSkillUpgrades.android; } }
        public static bool ShowSurpriseChest { get { return Instance.showSurpriseChest.android; } }
        public static bool DressUpEnabled { get { return Instance.dressUpEnabled.android; } }

        public static float MaxStatsForSurpriseChest { get { return Instance.maxStatsForSurpriseChest; } }
        public static int SurpriseChestCoinReward { get { return Instance.surpriseChestCoinReward; } }
        public static int SurpriseChestNoVideoCoinReward { get { return Instance.surpriseChestNoVideoCoinReward; } }

        public static int RewardedVideoCoins { get { return Instance.rewardedVideoCoins; } }
        public static int FacebookButtonCoins { get { return Instance.facebookButtonCoins; } }
        public static int LevelsForCrossPromotion { get { return Instance.levelsForCrossPromotion; } }

        public static List<RewardedVideoLimits> RewardedVideoLimits { get { return Instance.rewardedVideoLimits; } }
        /// <summary>
        /// These getters return the stored list or array itself, so any change a caller makes is
        /// seen by every later reader.
        /// </summary>
        public static PrizeWheelRewardSlot[] PrizeWheelRewardSlots { get { return Instance.prizeWheelRewards; } }

        public static float MaxUpgradeableSpeed
        {
            get
            {
                return Instance.maxUpgradeableSpeed;
            }
        }

        public static float MaxUpgradeableAirTime
        {
            get
            {
                return Instance.maxUpgradeableAirTime;
            }
        }

        public static float SkillIncreasePerUpgrade
        {
            get
            {
                return Instance.skillIncreasePerUpgrade;
            }
        }

        public static TimeSpan CoinModeCooldown { get { return TimeSpan.FromSeconds(Instance.coinModeCooldown); } }

        public static float SurpriseChestCostumeProbability { get { return Instance.costumePropability; } }

        public static bool EnableCrossPromotion
        {
            get
            {
                return Instance.enableCrossPromotion.android;
            }
        }

        public static bool EnableRemoveAds
        {
            get
            {
                return Instance.enableRemoveAds.android;
            }
        }

        public SeasonEventSettings GetActiveSeasonEventSettings()
        {
            return SeasonEventsDatabase.GetSeasonEventByType(ActiveSeason);
        }

        public static int GetUpgradeCosts(float targetSkillValue)
        {
            // Maps 0.1 steps to indices: a target of 0.1 gives (0.1 - 0.1) * 10 = 0, and 0.55
            // gives floor(4.5) = 4. The small margin keeps a step such as 0.7, which float holds
            // as 5.9999 after the subtraction, on its own index 6.
            var upgradeLevel = Mathf.FloorToInt((targetSkillValue - 0.1f) * 10f + 0.001f);
            if (upgradeLevel >= 0 && upgradeLevel < Instance.skillUpgradeCosts.Length)
            {
                return Instance.skillUpgradeCosts[upgradeLevel];
            }

            // -1 marks a skill value with no price, such as a target below 0.1 or one past the end
            // of the table.
            return -1;
        }

        public static float GetDailySpinCostumeSpeedValue(int day)
        {
            // Day 1 reads entry 0; day 0 or below clamps to the first entry, and days past the
            // table repeat the last one.
            return Instance.dailySpinCostumeValues[Mathf.Clamp(day - 1, 0, Instance.dailySpinCostumeValues.Length - 1)];
        }

        public static bool TryGetList<T>(string name, out List<T> result)
            where T : elbeRo.Database.IdAsset
        {
            // result gets a new list on every path, so callers receive an empty one when the
            // lookup fails.
            result = new List<T>();

            // Names match without regard to case, and the first matching mapping wins.
            var listMapping = Instance.listMappings.Find((m) => { return m.name.EqualsIgnoreCase(name); });
            if (listMapping != null)
            {
                // Items that are not of type T are dropped, so true can come with an empty list
                // when the name matches but no item fits.
                result.AddRange(listMapping.list.Items.Where((i) => { return i is T; }).Select((i) => { return i as T; }));
                return true;
            }
            else
            {
                Debug.LogWarning("no list by name '" + name + "' found");
            }

            return false;
        }

        public static int GetLevelStarCoins(int star)
        {
            // A star count at or past the end of the table falls back to entry 0, which is 0 coins
            // with the defaults.
            if (star < Instance.levelStarCoins.Length)
                return Instance.levelStarCoins[star];

            return Instance.levelStarCoins[0];
        }

        public static int GetStarsBySatisfaction(int satisfaction)
        {
            int stars = 0;

            // Keeps the highest index met instead of stopping early: with the defaults,
            // satisfaction 85 meets 0, 50 and 80 and gives 2 stars, while -5 meets none and gives
            // 0.
            for (int i = 0; i < Instance.audienceStarValues.Length; i++)
            {
                if (satisfaction >= Instance.audienceStarValues[i])
                {
                    stars = i;
                }
            }

            return stars;
        }
    }
}
