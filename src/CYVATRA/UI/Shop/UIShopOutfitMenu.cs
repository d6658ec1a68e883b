/*
 * Drives the outfit shop screen. It shows the current costume's air time and speed as percentage
 * labels, cost labels and 11-segment bars, and offers either a coin upgrade button or a free
 * rewarded-video button for each stat. OnEnable refreshes the screen and subscribes to costume
 * upgrade events, costume changes and ad-setting changes; OnDisable unsubscribes and kills any bar
 * fill still running. An upgrade event plays a sound and refills that stat's bar step by step,
 * then flies a trail from the button to the costume preview and spawns an effect there. A
 * successful purchase is passed to the package, power-up and limited-deal handlers before the
 * categories are refreshed, and the dress-up and promotion buttons open other menus behind a
 * camera fade.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using elbeRo.AssetVerifier.Attributes;
using elbeRo.Audio;
using elbeRo.EventSystems;
using elbeRo.Extensions;
using elbeRo.General;
using elbeRo.Legacy.NGUIExtensions.Extension;
using elbeRo.Localization;
using elbeRo.Legacy.NGUIExtensions.UI.Stretching;
using elbeRo.Platform;
using elbeRo.Pooling;
using elbeRo.Singleton;
using elbeRo.UI.Window;
using CYVATRA.Ads;
using CYVATRA.Events.Costumes;
using CYVATRA.Events.IAP;
using CYVATRA.Game.Costumes;
using CYVATRA.Game.Dolphin;
using CYVATRA.GameLogic;
using CYVATRA.Platform.IAP;
using CYVATRA.Platform.IAP.Components;
using CYVATRA.Shop;
using CYVATRA.Shop.Packages.Unlockables;
using CYVATRA.UI.Dialogues;
using UnityEngine;
using Coroutine = elbeRo.General.Coroutine;

namespace CYVATRA.UI.Shop 
{
    using Menu = elbeRo.UI.Window.Menu;

    /// <summary>
    /// Sealed shop menu whose skill rows, bars and effects are driven entirely by the handlers
    /// registered in Awake and OnEnable.
    /// </summary>
    [AddComponentMenu("CYVATRA/UI/Shop/ShopOutfitMenu")]
    public sealed class UIShopOutfitMenu : AbstractShopMenu 
    {
        [Header("Upgrades")]
        [VerifyNotNull]
        [SerializeField]
        private GameObject upgradeSpeedButton;
        [SerializeField]
        [VerifyNotNull]
        private GameObject upgradeAirTimeButton;
        [SerializeField]
        [VerifyNotNull]
        private GameObject freeAirTimeButton;
        [SerializeField]
        [VerifyNotNull]
        private GameObject freeSpeedButton;
        [VerifyNotNull]
        [SerializeField]
        private GameObject upgradeBarSegment;
        /// <summary>
        /// Tint for segments whose index is below the stat value; segments at or above it get
        /// segmentDisabledColor.
        /// </summary>
        [SerializeField]
        private Color segmentEnabledColor = Color.yellow;
        [SerializeField]
        private Color segmentDisabledColor = Color.white;
        [SerializeField]
        [VerifyNotNull]
        private GameObject airTimeContainer;
        [SerializeField]
        [VerifyNotNull]
        private GameObject speedContainer;
        [SerializeField]
        [VerifyNotNull]
        private UIStretchWidget speedStretch;
        [SerializeField]
        [VerifyNotNull]
        private UIStretchWidget airtimeStretch;
        [VerifyNotNull]
        [SerializeField]
        private UIWidgetContainer airtimeBar;
        [SerializeField]
        [VerifyNotNull]
        private UIWidgetContainer speedBar;
        [SerializeField]
        [VerifyNotNull]
        private UILabel airtimeLabel;
        [VerifyNotNull]
        [SerializeField]
        private UILabel speedLabel;
        [SerializeField]
        [VerifyNotNull]
        private UILabel airtimeCostsLabel;
        [SerializeField]
        [VerifyNotNull]
        private UILabel speedCostsLabel;
        /// <summary>
        /// Seconds between segments lighting up after an upgrade or costume change.
        /// UpdateUpgradeBar animates only when the interval is above zero, so refreshes that pass 0
        /// fill the bar instantly.
        /// </summary>
        [SerializeField]
        private float upgradeBarFillInterval = .5f;
        [SerializeField]
        [VerifyNotNull]
        private GameObject upgradeCoinEffect;
        [VerifyNotNull]
        [SerializeField]
        private GameObject upgradeSparkleEffect;
        [VerifyNotNull]
        [SerializeField]
        private AudioObject upgradeSound;
        [SerializeField]
        [VerifyNotNull]
        private GameObject upgradeTrailEffect;
        [SerializeField]
        [VerifyNotNull]
        private GameObject upgradeAirtimeEffect;
        [SerializeField]
        [VerifyNotNull]
        private GameObject upgradeSpeedEffect;
        [VerifyNotNull]
        [SerializeField]
        [Header("Promotion Deal")]
        private GameObject dealPromotionButton;
        [SerializeField]
        [VerifyNotNull]
        private GameObject freeCoinsButton;
        [SerializeField]
        [VerifyNotNull]
        [Header("Dress Up")]
        private GameObject dressUpButton;

        // ************************************************************
        // Private Properties
        // ************************************************************

        // Reference to fill coroutine
        private Coroutine speedUpgradeBarFillCoroutine = null;
        /// <summary>
        /// Kept so that a new refresh or OnDisable can kill a fill in progress. It is null when the
        /// last refresh was instant, because UpdateUpgradeBar then returns null.
        /// </summary>
        private Coroutine airtimeUpgradeBarFillCoroutine = null;
            
        // ************************************************************
        // MonoBehaviour Methods
        // ************************************************************

        protected override void Awake() {
            base.Awake();
            
            // The template segment stays hidden; each bar is built from pooled clones that are
            // activated one by one.
            this.upgradeBarSegment.SetActive(false);
            
            // Every button is wired once here, so the handlers survive the menu being disabled and
            // enabled again.
            UIEventListener.Get(this.upgradeSpeedButton).onClick = this.HandleUpgradeSpeedButtonClickEvent;
            UIEventListener.Get(this.freeSpeedButton).onClick = this.HandleFreeSpeedButtonClickEvent;
            UIEventListener.Get(this.upgradeAirTimeButton).onClick = this.HandleUpgradeAirTimeButtonClickEvent;
            UIEventListener.Get(this.freeAirTimeButton).onClick = this.HandleFreeAirTimeButtonClickEvent;
            UIEventListener.Get(this.dressUpButton).onClick = this.HandleDressUpButtonClickEvent;
            UIEventListener.Get(this.dealPromotionButton).onClick = this.HandleDealPromotionButtonClickEvent;
        }

        protected override void OnEnable() {
            base.OnEnable();
            // Runs with interval 0, so the bars appear already filled when the menu opens.
            this.UpdateData();

            EventSystem.Instance.AddListener<CostumeUpgradeEvent>(this.HandleUpgradeEvent);
            CostumeManager.OnCostumeChanged += this.HandleCostumeChangeEvent;

            // The handler is removed before it is added, so enabling the menu twice without a
            // disable never registers it twice.
            AdsManager.OnDisableAdsChanged -= this.HandleDisableAdsChanged;
            AdsManager.OnDisableAdsChanged += this.HandleDisableAdsChanged;

            this.dressUpButton.SetActive(GameSettings.DressUpEnabled);
            // The free-coins and promotion buttons are mutually exclusive and both follow
            // DealPromotionActive.
            this.freeCoinsButton.SetActive(!LocalPlayer.DealPromotionActive);
            this.dealPromotionButton.SetActive(LocalPlayer.DealPromotionActive);
        }

        protected override void OnDisable() {
            base.OnDisable();
            CostumeManager.OnCostumeChanged -= this.HandleCostumeChangeEvent;
            EventSystem.Instance.RemoveListener<CostumeUpgradeEvent>(this.HandleUpgradeEvent);

            AdsManager.OnDisableAdsChanged -= this.HandleDisableAdsChanged;

            // Stops a fill still running when the menu goes away, so its pending segment steps and
            // its onComplete callback are dropped.
            if (this.speedUpgradeBarFillCoroutine) {
                this.speedUpgradeBarFillCoroutine.KillCoroutine();
                this.speedUpgradeBarFillCoroutine = null;
            }

            if (this.airtimeUpgradeBarFillCoroutine) {
                this.airtimeUpgradeBarFillCoroutine.KillCoroutine();
                this.airtimeUpgradeBarFillCoroutine = null;
            }
            
        }

        /// <summary>
        /// Refreshes on both gaining and losing focus, because the flag is ignored; rewarded-video
        /// availability is read again each time.
        /// </summary>
        private void OnApplicationFocus(bool focused) {
            this.UpdateData();
        }

        private void OnApplicationPause(bool paused) {
            this.UpdateData();
        }

        /// <summary>
        /// The interval reaches only the skill bars; UpdateCategories always runs right after them.
        /// </summary>
        private void UpdateData(float interval = 0f) {
            this.UpdateSkillsData(interval);
            this.UpdateCategories();
        }

        private void UpdateSkillsData(float interval = 0f) {
            CostumeItem costume = CostumeManager.CurrentCostume;

            // Free upgrades
            this.UpdateAirTimeData(costume, interval);
            this.UpdateSpeedData(costume, interval);
        }

        private void UpdateAirTimeData(CostumeItem costume, float interval = 0f, Action onComplete = null) {
            if (this.airTimeContainer.activeInHierarchy) {
                // The free button replaces the coin button only when free upgrades are enabled, a
                // rewarded video is ready, and air time is still below MaxFreeUpgradeValue. For
                // example, if that limit were 0.5, an air time of 0.5 would fall back to the coin
                // button.
                bool hasFreeUpgrade = GameSettings.AllowFreeSkillUpgrades && AdsManager.HasRewardedVideo() && costume.AirTime < GameSettings.MaxFreeUpgradeValue;
                // A next cost of 0 or less hides the coin button even when no free upgrade is
                // offered.
                this.upgradeAirTimeButton.SetActive(costume.GetNextAirTimeUpgradeCosts() > 0 && !hasFreeUpgrade);
                this.freeAirTimeButton.SetActive(hasFreeUpgrade);
                // The P0 format multiplies by 100 and rounds to whole percent, so 0.35 shows as 35
                // with the culture's percent sign.
                this.airtimeLabel.text = $"{costume.AirTime:P0}";
                this.airtimeCostsLabel.text = costume.GetNextAirTimeUpgradeCosts().IntToStringCulture();

                // Bar
                List<UISprite> uiSegmentList = new List<UISprite>();
                this.CreateUpgradeBarSegments(uiSegmentList, this.airtimeBar);

                // The old fill must be stopped here, because it still points at segments that
                // CreateUpgradeBarSegments has just cleared.
                if (this.airtimeUpgradeBarFillCoroutine) {
                    this.airtimeUpgradeBarFillCoroutine.KillCoroutine();
                }
                // The value is truncated to tenths: an air time of 0.37 lights 3 segments, and 1.0
                // lights 10. The eleventh segment needs 1.1 or more.
                this.airtimeUpgradeBarFillCoroutine = this.UpdateUpgradeBar(uiSegmentList, (int)(costume.AirTime * 10f), interval, onComplete);
                // The stretch is applied again after the labels and bar have been rebuilt.
                this.airtimeStretch.ApplyStretch();
            }
        }

        /// <summary>
        /// Does the same work as UpdateAirTimeData for speed. If the container is inactive, nothing
        /// runs and onComplete is never called.
        /// </summary>
        private void UpdateSpeedData(CostumeItem costume, float interval = 0f, Action onComplete = null) {
            if (this.speedContainer.activeInHierarchy) {
                bool hasFreeUpgrade = GameSettings.AllowFreeSkillUpgrades && AdsManager.HasRewardedVideo() && costume.Speed < GameSettings.MaxFreeUpgradeValue;
                this.upgradeSpeedButton.SetActive(costume.GetNextSpeedUpgradeCosts() > 0 && !hasFreeUpgrade);
                this.freeSpeedButton.SetActive(hasFreeUpgrade);
                this.speedLabel.text = $"{costume.Speed:P0}";
                this.speedCostsLabel.text = costume.GetNextSpeedUpgradeCosts().IntToStringCulture();

                List<UISprite> uiSegmentList = new List<UISprite>();
                this.CreateUpgradeBarSegments(uiSegmentList, this.speedBar);

                if (this.speedUpgradeBarFillCoroutine) {
                    this.speedUpgradeBarFillCoroutine.KillCoroutine();
                }
                this.speedUpgradeBarFillCoroutine = this.UpdateUpgradeBar(uiSegmentList, (int)(costume.Speed * 10f), interval, onComplete);
                this.speedStretch.ApplyStretch();
            }
        }

        /// <summary>
        /// On the instant path, every segment is coloured and onComplete runs before the method
        /// returns null. On the animated path, a coroutine is returned and onComplete runs after
        /// the last lit segment.
        /// </summary>
        private Coroutine UpdateUpgradeBar(IList<UISprite> segments, int value, float interval = 0f, Action onComplete = null) {
            if (interval > 0) {
                return Coroutine.Create(this.FillUpgradeBarOverTime(segments, value, interval, onComplete));
            }
            
            for (int i = 0; i < segments.Count; i++) {
                segments[i].color = i < value ? this.segmentEnabledColor : this.segmentDisabledColor;
            }
            onComplete?.Invoke();

            return null;
        }
        
        private IEnumerator FillUpgradeBarOverTime(IList<UISprite> segments, int value, float interval, Action onComplete) {
            for (int i = 0; i < segments.Count; i++) {
                // All segments are reset first, so the animation visibly starts from an empty bar.
                segments[i].color = segmentDisabledColor;
            }
            // Waits before each lit segment using unscaled time. With a value of 3 and an interval
            // of 0.5, onComplete fires after about 1.5 seconds, even if timeScale is 0.
            for (int i = 0; i < segments.Count && i < value; i++) {
                yield return new WaitForSecondsRealtime(interval);
                segments[i].color = segmentEnabledColor;
            }
            onComplete?.Invoke();
        }

        /// <summary>
        /// Clears the container's existing sprites, adds 11 pooled, active segment clones to result
        /// in order, then has the container lay them out.
        /// </summary>
        private void CreateUpgradeBarSegments(IList<UISprite> result, UIWidgetContainer container) {
            container.ClearItems<UISprite>(); 

            for (int i = 0; i < 11; i++){
                GameObject segment = GameObjectPool.Instantiate(this.upgradeBarSegment, container.transform);
                segment.SetActive(true);
                result.Add(segment.GetComponent<UISprite>());
            }

            container.Reposition();
        }

        // ************************************************************
        // Event Handlers
        // ************************************************************

        private void HandleDisableAdsChanged() {
            this.UpdateData();
        }

        private void HandleCostumeChangeEvent(CostumeItem costume) {
            // Costume changes animate both bars with the fill interval instead of filling them
            // instantly.
            this.UpdateData(this.upgradeBarFillInterval);
        }

        /// <summary>
        /// Uses the costume carried by the event, not CurrentCostume. The chain runs in order: a
        /// coin burst at the button, the animated bar fill, the trail to the preview, and finally
        /// the stat effect at the preview.
        /// </summary>
        private void HandleUpgradeEvent(CostumeUpgradeEvent @event) {
            AudioManager.Play(this.upgradeSound);

            switch (@event.Skill) {
                case Skill.Airtime:
                    GameObjectPool.Instantiate(this.upgradeCoinEffect, this.upgradeAirTimeButton.transform, this.upgradeAirTimeButton.transform.position);
                    // If the air-time container is inactive, UpdateAirTimeData skips everything,
                    // so this callback and the trail never run.
                    this.UpdateAirTimeData(@event.Costume, this.upgradeBarFillInterval, () => {
                        this.ShowTrailEffect(this.upgradeAirTimeButton.transform, () => {
                            this.ShowUpgradeEffectOnCostume(this.upgradeAirtimeEffect,
                                this.GetTrailEffectTargetScreenPosition());
                        });
                    });  
                    break;
                case Skill.Speed:
                    GameObjectPool.Instantiate(this.upgradeCoinEffect, this.upgradeSpeedButton.transform, this.upgradeSpeedButton.transform.position);
                    this.UpdateSpeedData(@event.Costume, this.upgradeBarFillInterval, () => {
                        this.ShowTrailEffect(this.upgradeSpeedButton.transform,() => {
                            this.ShowUpgradeEffectOnCostume(this.upgradeSpeedEffect,
                                this.GetTrailEffectTargetScreenPosition());
                        }); 
                    });
                    break;
            }
        }

        protected override void HandlePurchaseSucceeded(PurchaseSucceededEvent @event) {
            // Restored purchases skip the per-item handlers, but the categories are refreshed in
            // both cases.
            if (!@event.Restored) {
                // Each handler checks for its own component, so one item carrying several
                // components triggers each matching handler.
                this.HandleCostumePackagePurchaseSucceeded(@event.Item);
                this.HandlePowerUpPurchaseSucceeded(@event.Item);
                this.HandleLimitedDealPurchaseSucceeded(@event.Item);
            }
            this.UpdateCategories();
        }
        
        private void HandleDressUpButtonClickEvent(GameObject go) {
            // Opens the dress-up menu only when it is currently deactivated, which keeps repeated
            // taps from starting another fade. The menu is activated under full fade and then
            // faded back in.
            if (MenuManager.Instance.GetMenu("DressUpMenu").IsDeactivated){
                CameraFade.FadeIn(() => { 
                    MenuManager.Instance.ActivateMenu("DressUpMenu");
                    CameraFade.FadeOut();
                });
            }
        }

        private void HandleCostumePackagePurchaseSucceeded(IAPItemSettings item) {
            // Items without a PackageComponent are ignored here.
            PackageComponent component = item.GetComponent<PackageComponent>();
            if (component) {
                
                // Switch back to outfit category if user bought special pack.
                if (component.Package.ScrollTarget){
                    PlayerPrefsManager.SetBool("ShowWheelDirectly", false);
                    this.SwitchToCategory(ShopCategoryType.Outfits, false);
                }
                
                (this.outfits.CategoryGrid as ShopGrid).OnPackItemBought(component.Package);
                (this.sales.CategoryGrid as SalesGrid).OnPackItemBought(component.Package);
            }
        }
        
        private void HandlePowerUpPurchaseSucceeded(IAPItemSettings item) {
            PowerUpComponent component = item.GetComponent<PowerUpComponent>();
            if (component != null) {
                // The grid is looked up among the children at purchase time; if none is found, the
                // power is not applied by this menu.
                ShopPowersGrid powersGrid = GetComponentInChildren<ShopPowersGrid>();
                if (powersGrid != null) {
                    powersGrid.Buy(component.Power);
                }
            }
        }
        
        private void HandleLimitedDealPurchaseSucceeded(IAPItemSettings item) {
            LimitedDealComponent component = item.GetComponent<LimitedDealComponent>();
            if (component != null) {
                SalesGrid salesGrid = GetComponentInChildren<SalesGrid>();
                if (salesGrid != null) {
                    CostumeItem costume = component.Costume;
                    salesGrid.BuyLimitedItem(costume, component.CoinGift);
                }
                
                // Sent to this object and all its children with the deal id. DontRequireReceiver
                // prevents an error when no component handles the message.
                BroadcastMessage("OnLimitedItemBought", component.DealId, SendMessageOptions.DontRequireReceiver);
            }
        }

        private void HandleUpgradeSpeedButtonClickEvent(GameObject button) {
			CostumeItem costume = CostumeManager.CurrentCostume;
			UpgradeError result = LocalPlayer.TryUpgradeSpeed(costume);
			// UpgradeError is tested as flags. Only NotEnoughCredits leads anywhere (the
			// more-coins menu); any other error is ignored.
			if ((result & UpgradeError.NotEnoughCredits) != 0) {
				this.OpenMoreCoinsMenu();
			}
		}

		private void HandleUpgradeAirTimeButtonClickEvent(GameObject button) {
			CostumeItem costume = CostumeManager.CurrentCostume;
			UpgradeError result = LocalPlayer.TryUpgradeAirTime(costume);
			if ((result & UpgradeError.NotEnoughCredits) != 0) {
				this.OpenMoreCoinsMenu();
			}
		}

        private void HandleFreeAirTimeButtonClickEvent(GameObject go) {
            // Goes through the parental gate first, then shows a rewarded video. On success the
            // current costume's air time is upgraded; on success or failure, UpdateData refreshes
            // the rows and categories. The trailing callback passed to ShowRewardedVideo refreshes
            // only the skill rows.
            UIParentalGate.Instance.ShowIOS("FreeSkillUpgrade", onSuccess: delegate () {
                System.Action<bool> onVideoCompleted = delegate(bool success){
                    if (success) {
                        LocalPlayer.CurrentFreeUpgrade = Skill.Speed;
                        CostumeManager.CurrentCostume.UpgradeAirTime();
                    }

                    this.UpdateData();
                };
                AdsManager.ShowRewardedVideo(onVideoCompleted, AdLocation.FreeSkillUpgrade, true, new Dictionary<string, object> { { "location","Free Skill upgrade " + Skill.Airtime} }, true, () => {
                    this.UpdateSkillsData();
                });
            });
		}

		private void HandleFreeSpeedButtonClickEvent(GameObject go) {
            // Mirrors the free air-time flow, but upgrades speed on a successful video.
            UIParentalGate.Instance.ShowIOS("FreeSkillUpgrade", onSuccess: delegate () {
                Action<bool> onVideoCompleted = delegate (bool success) {
                    if (success) {
                        LocalPlayer.CurrentFreeUpgrade = Skill.Airtime;
                        CostumeManager.CurrentCostume.UpgradeSpeed();
                    }

                    this.UpdateData();
                };
                AdsManager.ShowRewardedVideo(onVideoCompleted, AdLocation.FreeSkillUpgrade, true, new Dictionary<string, object> { { "location","Free Skill upgrade " + Skill.Speed} }, true, () => {
                    this.UpdateSkillsData();
                });
            });
		}

        private void HandleDealPromotionButtonClickEvent(GameObject go) {
            // Reads the target from the current promotion's PromotionDealComponent. Without a
            // target, only a warning is logged and no menu opens.
            PromotionDealComponent component = LocalPlayer.CurrentDealPromotion.GetComponent<PromotionDealComponent>();
            AbstractUnlockable targetUnlockable = component.TargetUnlockable;

            // Check if deal refers to a shop item
            if (targetUnlockable) {
                Menu shopMenu = MenuManager.Instance.GetMenu("ShopBuy");
                // CurrentShopItem is set only when ShopBuy is a UIShopBuyMenu, yet the menu is
                // activated either way.
                if (shopMenu is UIShopBuyMenu) {
                    ShopManager.CurrentShopItem = targetUnlockable;
                }
                CameraFade.FadeIn(() => {
                    MenuManager.Instance.ActivateMenu(shopMenu, () => {
                        // The fade back happens in the activation callback, so the screen stays
                        // covered until ShopBuy is up.
                        CameraFade.FadeOut();
                    }, MenuDeactivationType.Deactivate);
                });
            } else {
                Debug.LogWarning("Trying to open an incompatible IAP item as a promotion deal: " + component.DealItem.name);
            }
        }

        private void ShowUpgradeEffectOnCostume(GameObject effectPrefab, Vector3 screenPosition) {
            GameObjectPool.Instantiate(effectPrefab, this.cachedTransform, screenPosition);
        }

        private Vector3 GetTrailEffectTargetScreenPosition() {
            // Converts the preview's world position to a viewport point with the main camera, then
            // to the NGUI camera's world space. This lets effects spawned under this UI line up
            // over the 3D costume preview.
            Transform transform = ShopPreview.Current.cachedTransform;
            Vector3 dolphinTargetScreenPosition = Camera.main.WorldToViewportPoint(transform.position);
            return UICamera.currentCamera.ViewportToWorldPoint(dolphinTargetScreenPosition);
        }

        private void ShowTrailEffect(Transform from, Action onCompleted) {
            Vector3 toScreenPosition = this.GetTrailEffectTargetScreenPosition();
            
            this.ShowUpgradeTrailEffect(from.position, toScreenPosition, onCompleted);
        }
        
        public void ShowUpgradeTrailEffect(Vector3 fromScreenPosition, Vector3 toScreenPosition, Action onCompleted) {
            // The trail is spawned under this menu at the start point and tweened to the target
            // over 0.5 seconds. On completion its particle system and children stop emitting, and
            // then onCompleted runs.
            GameObject trailInstance = GameObjectPool.Instantiate(this.upgradeTrailEffect, this.cachedTransform, fromScreenPosition);
            GoTweenConfig config=new GoTweenConfig();
            config.position(toScreenPosition);
            config.onComplete(goTween => {
                ParticleSystem particleSystem = trailInstance.GetComponent<ParticleSystem>();
                particleSystem.Stop(true);
                onCompleted?.Invoke();
            });
            Go.to(trailInstance.transform, 0.5f, config);
        }
    }
}
