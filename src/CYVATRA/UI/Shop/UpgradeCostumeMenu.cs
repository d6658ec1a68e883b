/*
 * Drives the costume upgrade screen: it shows the current costume's speed and air time as labels
 * and as bars of 11 segments, compares both with the selected level's recommended values, and
 * offers paid or ad-funded upgrades. OnEnable draws everything at once and subscribes to
 * CostumeUpgradeEvent, and OnDisable unsubscribes and kills any running bar animation. Paid clicks
 * only ask LocalPlayer to upgrade; the animated redraw, the sound and the effect chain run in
 * HandleUpgradeEvent. Free upgrades pass a parental gate and a rewarded video, then upgrade the
 * costume and redraw without animation.
 */
using System.Collections;
using System.Collections.Generic;
using elbeRo;
using elbeRo.Ads;
using elbeRo.EventSystems;
using elbeRo.Localization;
using elbeRo.UI.Menu;
using elbeRo.UI.Window;
using UnityEngine;
using CYVATRA.Events.Costumes;
using CYVATRA.Game.Costumes;
using CYVATRA.Game.Dolphin;
using CYVATRA.GameLogic;
using CYVATRA.Level;
using CYVATRA.Shop;
using CYVATRA.UI.Dialogues;
using CYVATRA.UI.Menu;
using elbeRo.Extensions;
using elbeRo.Legacy.NGUIExtensions.Extension;

namespace CYVATRA.UI.Shop
{
	/// <summary>
	/// Menu component. Every refresh rebuilds the bars from pooled segment clones, so the segments
	/// in a bar's container belong to this class.
	/// </summary>
	[AddComponentMenu("CYVATRA/UI/Shop/UpgradeCostumeMenu")]
	public class UpgradeCostumeMenu : UIMDSMenu 
	{
		[SerializeField]
		[elbeRo.AssetVerifier.Attributes.VerifyNotNull]
		private GameObject backButton;

		[SerializeField]
		[elbeRo.AssetVerifier.Attributes.VerifyNotNull]
		private GameObject addCoinsButton;

		[elbeRo.AssetVerifier.Attributes.VerifyNotNull]
		[SerializeField]
		private GameObject playButton;

		[elbeRo.AssetVerifier.Attributes.VerifyNotNull]
		[SerializeField]
		private UITexture playButtonTexture;

		/// <summary>
		/// The play button uses this texture when the costume meets both of the level's
		/// recommendations, and playButtonRed otherwise.
		/// </summary>
		[elbeRo.AssetVerifier.Attributes.VerifyNotNull]
		[SerializeField]
		private Texture2D playButtonGreen;

		[elbeRo.AssetVerifier.Attributes.VerifyNotNull]
		[SerializeField]
		private Texture2D playButtonRed;

		[elbeRo.AssetVerifier.Attributes.VerifyNotNull]
		[SerializeField]
		private Transform effectTarget;

		/// <summary>
		/// Added to the effect target's position before the upgrade effect is spawned, so the
		/// effect can sit away from the target's pivot.
		/// </summary>
		[SerializeField]
		private Vector3 effectOffset;

		[SerializeField]
		[elbeRo.AssetVerifier.Attributes.VerifyNotNull]
		[Header("Upgrades")]
		private GameObject upgradeSpeedButton;

		[elbeRo.AssetVerifier.Attributes.VerifyNotNull]
		[SerializeField]
		private GameObject upgradeAirTimeButton;

		[elbeRo.AssetVerifier.Attributes.VerifyNotNull]
		[SerializeField]
		private GameObject freeAirTimeButton;

		[SerializeField]
		[elbeRo.AssetVerifier.Attributes.VerifyNotNull]
		private GameObject freeSpeedButton;

		/// <summary>
		/// Template for bar segments. Awake hides it, and each clone is activated when a bar is
		/// built.
		/// </summary>
		[elbeRo.AssetVerifier.Attributes.VerifyNotNull]
		[SerializeField]
		private GameObject upgradeBarSegment;

		[elbeRo.AssetVerifier.Attributes.VerifyNotNull]
		[SerializeField]
		private GameObject airTimeContainer;
		
		[SerializeField]
		[elbeRo.AssetVerifier.Attributes.VerifyNotNull]
		private GameObject speedContainer;

		[SerializeField]
		[elbeRo.AssetVerifier.Attributes.VerifyNotNull]
		private elbeRo.Legacy.NGUIExtensions.UI.Stretching.UIStretchWidget speedStretch;

		[SerializeField]
		[elbeRo.AssetVerifier.Attributes.VerifyNotNull]
		private elbeRo.Legacy.NGUIExtensions.UI.Stretching.UIStretchWidget airtimeStretch;

		[SerializeField]
		[elbeRo.AssetVerifier.Attributes.VerifyNotNull]
		private UIWidgetContainer airtimeBar;

		[elbeRo.AssetVerifier.Attributes.VerifyNotNull]
		[SerializeField]
		private UIWidgetContainer speedBar;

		[elbeRo.AssetVerifier.Attributes.VerifyNotNull]
		[SerializeField]
		private UILabel airtimeLabel;

		[elbeRo.AssetVerifier.Attributes.VerifyNotNull]
		[SerializeField]
		private UILabel speedLabel;

		[elbeRo.AssetVerifier.Attributes.VerifyNotNull]
		[SerializeField]
		private UILabel airtimeCostsLabel;

		[elbeRo.AssetVerifier.Attributes.VerifyNotNull]
		[SerializeField]
		private UILabel speedCostsLabel;

		/// <summary>
		/// Lit segment colour, for segments whose index is below the costume's value in tenths.
		/// </summary>
		[SerializeField]
		private Color segmentEnabledColor = Color.yellow;

		[SerializeField]
		private Color segmentDisabledColor = Color.white;

		/// <summary>
		/// Colour for segments the costume lacks but the level recommends: indices from the current
		/// value up to the recommended value.
		/// </summary>
		[SerializeField]
		private Color segmentNeededColor = Color.red;

		/// <summary>
		/// Seconds of real time between segments lighting up after an upgrade.
		/// </summary>
		[SerializeField]
		private float upgradeBarFillInterval = 0.5f;

		[elbeRo.AssetVerifier.Attributes.VerifyNotNull]
		[SerializeField]
		private GameObject upgradeCoinEffect;

		[elbeRo.AssetVerifier.Attributes.VerifyNotNull]
		[SerializeField]
		private GameObject upgradeSparkleEffect;
		
		[elbeRo.AssetVerifier.Attributes.VerifyNotNull]
		[SerializeField]
		private elbeRo.Audio.AudioObject upgradeSound;

		[SerializeField]
		private GameObject upgradeTrailEffect;

		[elbeRo.AssetVerifier.Attributes.VerifyNotNull]
		[SerializeField]
		private GameObject upgradeAirtimeEffect;

		[elbeRo.AssetVerifier.Attributes.VerifyNotNull]
		[SerializeField]
		private GameObject upgradeSpeedEffect;

		[SerializeField]
		[elbeRo.AssetVerifier.Attributes.VerifyNotNull]
		private GameObject speedHint;

		[elbeRo.AssetVerifier.Attributes.VerifyNotNull]
		[SerializeField]
		private GameObject airtimeHint;

		[SerializeField]
		[elbeRo.AssetVerifier.Attributes.VerifyNotNull]
		private UILabel recommendedSpeedLabel;

		[SerializeField]
		[elbeRo.AssetVerifier.Attributes.VerifyNotNull]
		private UILabel recommendedAirtimeLabel;

		/// <summary>
		/// Handles to running bar animations, kept so a new redraw or OnDisable can kill them
		/// before they repaint segments.
		/// </summary>
		private elbeRo.General.Coroutine speedUpgradeBarFillCoroutine;

		private elbeRo.General.Coroutine airtimeUpgradeBarFillCoroutine;

		protected override void Awake()
		{
			base.Awake();

			// Hides the template so only the clones appear in the bars.
			upgradeBarSegment.SetActive(false);

			UIEventListener.Get(backButton).onClick = HandleBackButtonClickEvent;
			UIEventListener.Get(addCoinsButton).onClick = HandleAddCoinsClickEvent;
			UIEventListener.Get(upgradeSpeedButton).onClick = HandleUpgradeSpeedButtonClickEvent;
			UIEventListener.Get(freeSpeedButton).onClick = HandleFreeSpeedButtonClickEvent;
			UIEventListener.Get(upgradeAirTimeButton).onClick = HandleUpgradeAirTimeButtonClickEvent;
			UIEventListener.Get(freeAirTimeButton).onClick = HandleFreeAirTimeButtonClickEvent;
			UIEventListener.Get(playButton).onClick = HandlePlayButtonClickEvent;
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			
			// Called with no interval, so the bars are painted at once when the menu opens.
			UpdateData();

			EventSystem.Instance.AddListener<CostumeUpgradeEvent>(HandleUpgradeEvent);
		}

		private void OnDisable()
		{
			EventSystem.Instance.RemoveListener<CostumeUpgradeEvent>(HandleUpgradeEvent);

			// Stops the fill animations so they do not keep colouring segments or fire effect
			// callbacks while the menu is hidden.
			if (speedUpgradeBarFillCoroutine)
			{
				speedUpgradeBarFillCoroutine.KillCoroutine();
				speedUpgradeBarFillCoroutine = null;
			}

			if (airtimeUpgradeBarFillCoroutine)
			{
				airtimeUpgradeBarFillCoroutine.KillCoroutine();
				airtimeUpgradeBarFillCoroutine = null;
			}
		}

		private void UpdateRecommendedData()
		{
			// Only regular levels carry recommendations. For any other level the labels, hints and
			// play texture keep their previous state.
			RegularLevelData levelData = LevelManager.CurrentSelectedLevel as RegularLevelData;

			if (levelData)
			{
				// Strict comparison: a value equal to the recommendation counts as met and shows
				// green.
				bool isSpeedNeeded = CYVATRA.Shop.CostumeManager.CurrentCostume.Speed < levelData.RecommendedSpeed;
				bool isAirtimeNeeded = CYVATRA.Shop.CostumeManager.CurrentCostume.AirTime < levelData.RecommendedAirtime;

				// P0 prints the fraction as a whole percentage, so 0.8 shows as 80 percent.
				recommendedSpeedLabel.text = string.Format("{0:P0}", levelData.RecommendedSpeed);
				recommendedSpeedLabel.color = !isSpeedNeeded ? Color.green : Color.red;

				recommendedAirtimeLabel.text = string.Format("{0:P0}", levelData.RecommendedAirtime);
				recommendedAirtimeLabel.color = !isAirtimeNeeded ? Color.green : Color.red;

				NGUITools.SetActive(speedHint, isSpeedNeeded);
				NGUITools.SetActive(airtimeHint, isAirtimeNeeded);

				// The play button turns green only when neither skill is below its recommendation.
				playButtonTexture.mainTexture = !isAirtimeNeeded && !isSpeedNeeded ? playButtonGreen : playButtonRed;
			}
		}

		private void UpdateData(float interval = 0)
		{
			CostumeItem costume = CostumeManager.CurrentCostume;

			this.UpdateSkillsData(costume, interval);
			this.UpdateRecommendedData();
		}

		private void UpdateSkillsData(CostumeItem costume, float interval = 0)
		{
			UpdateAirTimeData(costume, interval);
			UpdateSpeedData(costume, interval);
		}

		private void UpdateAirTimeData(CostumeItem costume, float interval = 0, System.Action onComplete = null)
		{
			if (airTimeContainer.activeInHierarchy)
			{
				// The free offer needs the setting on, a rewarded video ready and air time below
				// the free cap. It also needs air time or no free skill pending, or speed already
				// at the cap. After a free air time upgrade the pending skill becomes Speed, so the
				// two free offers take turns.
				bool allowFreeUpgrade = GameSettings.AllowFreeSkillUpgrades 
					&& AdsManager.HasRewardedVideo() 
					&& costume.AirTime < GameSettings.MaxFreeUpgradeValue 
					&& (LocalPlayer.CurrentFreeUpgrade != Skill.Speed 
					|| costume.Speed >= GameSettings.MaxFreeUpgradeValue);

				int cost = costume.GetNextAirTimeUpgradeCosts();

				// The paid button hides when the cost is zero or when the free button replaces it.
				upgradeAirTimeButton.SetActive(cost > 0 && !allowFreeUpgrade);
				freeAirTimeButton.SetActive(allowFreeUpgrade);

				RegularLevelData levelData = LevelManager.CurrentSelectedLevel as RegularLevelData;

				// Without a regular level nothing is drawn and onComplete is never called, so the
				// chained upgrade effects do not play.
				if (levelData)
				{
					this.airtimeLabel.text = string.Format("{0:P0}", costume.AirTime);
					this.airtimeLabel.color = costume.AirTime >= levelData.RecommendedAirtime ? Color.green : Color.red;

					this.airtimeCostsLabel.text = cost.IntToStringCulture();

					List<UISprite> result = new List<UISprite>();
					CreateUpgradeBarSegments(
						result,
						airtimeBar);

					if (airtimeUpgradeBarFillCoroutine)
					{
						airtimeUpgradeBarFillCoroutine.KillCoroutine();
					}
					// Skills are scaled to tenths and truncated. For example, air time 0.55 with a
					// recommendation of 0.8 gives 5 lit and 8 needed segments.
					airtimeUpgradeBarFillCoroutine = UpdateUpgradeBar(
							result,
							(int)(costume.AirTime * 10),
							(int)(levelData.RecommendedAirtime * 10),
							interval,
							onComplete);
					// Refits the stretched widget after the bar's children have been rebuilt.
					this.airtimeStretch.ApplyStretch();
				}
			}
		}

		private void UpdateSpeedData(CostumeItem costume, float interval = 0, System.Action onComplete = null)
		{
			if (speedContainer.activeInHierarchy)
			{
				// This mirrors the air time rule with the turn reversed. Speed is offered when
				// Speed is pending, or when air time is already at the free cap. With nothing
				// pending, air time therefore gets the first free offer.
				bool allowFreeUpgrade = GameSettings.AllowFreeSkillUpgrades 
					&& AdsManager.HasRewardedVideo() 
					&& costume.Speed < GameSettings.MaxFreeUpgradeValue 
					&& (LocalPlayer.CurrentFreeUpgrade == Skill.Speed 
					|| costume.AirTime >= GameSettings.MaxFreeUpgradeValue);

				int cost = costume.GetNextSpeedUpgradeCosts();

				upgradeSpeedButton.SetActive(cost > 0 && !allowFreeUpgrade);
				freeSpeedButton.SetActive(allowFreeUpgrade);

				RegularLevelData levelData = LevelManager.CurrentSelectedLevel as RegularLevelData;

				if (levelData)
				{
					this.speedLabel.text = string.Format("{0:P0}", costume.Speed);
					this.speedLabel.color = costume.Speed >= levelData.RecommendedSpeed ? Color.green : Color.red;

					this.speedCostsLabel.text = cost.IntToStringCulture();

					List<UISprite> result = new List<UISprite>();
					this.CreateUpgradeBarSegments(
						result,
						this.speedBar);

					if (speedUpgradeBarFillCoroutine)
					{
						speedUpgradeBarFillCoroutine.KillCoroutine();
					}
					speedUpgradeBarFillCoroutine = UpdateUpgradeBar(
							result,
							(int)(costume.Speed * 10),
							(int)(levelData.RecommendedSpeed * 10),
							interval,
							onComplete);
					this.speedStretch.ApplyStretch();
				}
			}
		}

		/// <summary>
		/// Returns a running coroutine only when animating. The instant path paints the bar, calls
		/// onComplete synchronously and returns null.
		/// </summary>
		private elbeRo.General.Coroutine UpdateUpgradeBar(IList<UISprite> segments, int currentValue, int recommendedValue, float interval = 0, System.Action onComplete = null)
		{
			if (interval > 0)
			{
				return elbeRo.General.Coroutine.Create(FillUpgradeBarOverTime(
						segments,
						currentValue,
						recommendedValue,
						interval,
						onComplete));
			}
			else
			{
				for (int i = 0; i < segments.Count; i++)
				{
					// Lit takes priority over needed. For example, current 3 and recommended 6
					// colour indices 0–2 lit, 3–5 needed and 6–10 disabled.
					segments[i].color = i < currentValue ? segmentEnabledColor : i < recommendedValue ? segmentNeededColor : segmentDisabledColor;
				}

				if (onComplete != null)
				{
					onComplete();
				}
			}
			return null;
		}

		private IEnumerator FillUpgradeBarOverTime(IList<UISprite> segments, int currentValue, int recommendedValue, float interval, System.Action onComplete)
		{
			for (int i = 0; i < segments.Count; i++)
			{
				// First paints the bar as if nothing were owned, then lights the owned segments
				// one at a time.
				segments[i].color = i < recommendedValue ? segmentNeededColor : segmentDisabledColor;
			}

			for (int i = 0; i < segments.Count && i < currentValue; i++)
			{
				// Uses real time, so the fill still advances when Time.timeScale is zero. With a
				// value of 4 and an interval of 0.5, onComplete fires after about 2 seconds.
				yield return new WaitForSecondsRealtime(interval);

				segments[i].color = segmentEnabledColor;
			}
			
			if (onComplete != null)
			{
				onComplete();
			}
		}

		private void CreateUpgradeBarSegments(IList<UISprite> result, UIWidgetContainer container)
		{
			// Clears the previous segments first so repeated refreshes do not stack bars.
			container.ClearItems<UISprite>(false);

			for (int i = 0; i < 11; i++)
			{
				// Exactly 11 segments are created. Indices at or above a value of 10 tenths stay
				// unlit or needed.
				GameObject segment = elbeRo.Pooling.GameObjectPool.Instantiate(
						upgradeBarSegment,
						container.transform);
				segment.SetActive(true);

				result.Add(segment.GetComponent<UISprite>());
			}

			// Lays out the newly added children within the container.
			container.Reposition();
		}

		private void HandleBackButtonClickEvent(GameObject go)
		{
			MenuManager.Instance.NavigateBack();
		}

		protected override void HandleNavigateBack(elbeRo.UI.Window.Menu previousMenu)
		{
			// Replays a click on the back button so the back key and the button take the same path
			// through HandleBackButtonClickEvent.
			this.backButton.SendMessage("OnClick");
		}

		private void HandleAddCoinsClickEvent(GameObject go)
		{
			OpenMoreCoinsMenu();
		}

		private void HandlePlayButtonClickEvent(GameObject go)
		{
			LevelManager.StartLevel(LevelManager.CurrentSelectedLevel as PlayableLevelData);
		}

		/// <summary>
		/// Plays the sound, spawns a coin burst on the paid button and animates the bar. Once the
		/// bar finishes, a trail flies to the costume and the skill effect spawns there.
		/// </summary>
		private void HandleUpgradeEvent(CostumeUpgradeEvent @event)
		{
			elbeRo.Audio.AudioManager.Play(upgradeSound);

			switch (@event.Skill)
			{
				case Skill.Airtime:
					elbeRo.Pooling.GameObjectPool.Instantiate(this.upgradeCoinEffect, this.upgradeAirTimeButton.transform, this.upgradeAirTimeButton.transform.position);
					UpdateAirTimeData(@event.Costume, this.upgradeBarFillInterval, () => 
					{
						this.ShowTrailEffect(this.upgradeAirTimeButton.transform, () => 
						{
							this.ShowUpgradeEffectOnCostume(this.upgradeAirtimeEffect, this.GetTrailEffectTargetScreenPosition() + effectOffset);
						});
					});
				// Skills other than Airtime and Speed only get the sound and the recommendation
				// refresh.
				break;
				case Skill.Speed:
					elbeRo.Pooling.GameObjectPool.Instantiate(this.upgradeCoinEffect, this.upgradeSpeedButton.transform, this.upgradeSpeedButton.transform.position);
					UpdateSpeedData(@event.Costume, this.upgradeBarFillInterval, () =>
					{
						this.ShowTrailEffect(this.upgradeSpeedButton.transform, () => 
						{
							this.ShowUpgradeEffectOnCostume(this.upgradeSpeedEffect, this.GetTrailEffectTargetScreenPosition() + effectOffset);
						});
					});
				break;
			}
			// Runs at once, without waiting for the bar animation, so the labels and play button
			// update before the effects finish.
			this.UpdateRecommendedData();
		}

		private void HandleUpgradeSpeedButtonClickEvent(GameObject button)
		{
			CostumeItem costume = CostumeManager.CurrentCostume;

			var error = LocalPlayer.TryUpgradeSpeed(costume);

			// Errors are bit flags. Only a lack of credits produces a visible response here, and
			// any other error is ignored.
			if ((error & UpgradeError.NotEnoughCredits) != UpgradeError.None)
			{
				this.OpenMoreCoinsMenu();
			}
		}

		private void HandleUpgradeAirTimeButtonClickEvent(GameObject button)
		{
			CostumeItem costume = CostumeManager.CurrentCostume;

			var error = LocalPlayer.TryUpgradeAirTime(costume);

			if ((error & UpgradeError.NotEnoughCredits) != UpgradeError.None)
			{
				this.OpenMoreCoinsMenu();
			}
		}

		private void HandleFreeAirTimeButtonClickEvent(GameObject go)
		{
			UIParentalGate.Instance.ShowIOS("FreeSkillUpgrade", 
				onSuccess: () =>
				{
					System.Action<bool> successCallback = (bool success) =>
					{
						if (success)
						{
							// Hands the next free upgrade to the other skill, which makes the
							// speed offer appear next.
							LocalPlayer.CurrentFreeUpgrade = Skill.Speed;

							CYVATRA.Shop.CostumeManager.CurrentCostume.UpgradeAirTime();
							// Redraws without an interval, so this path shows no fill animation.
							UpdateData();
						}
					};
					AdsManager.ShowRewardedVideo(
						successCallback,
						adLocation: CYVATRA.Ads.AdLocation.UpgradeMenu,
						applyArcadeOptions: true,
						customParameters: new Dictionary<string, object>() { {"location", "Free Skill upgrade " + Skill.Airtime } }
					);
				});
		}

		private void HandleFreeSpeedButtonClickEvent(GameObject go)
		{
			UIParentalGate.Instance.ShowIOS("FreeSkillUpgrade",
				onSuccess: () =>
				{
					System.Action<bool> successCallback = (bool success) =>
					{
						if (success)
						{
							// Passes the next free upgrade to air time, mirroring the air time
							// handler.
							LocalPlayer.CurrentFreeUpgrade = Skill.Airtime;
							CYVATRA.Shop.CostumeManager.CurrentCostume.UpgradeSpeed();
							this.UpdateData();
						}
					};
					
					AdsManager.ShowRewardedVideo(
						successCallback,
						adLocation: CYVATRA.Ads.AdLocation.UpgradeMenu,
						applyArcadeOptions: true,
						customParameters: new Dictionary<string, object>() { {"location", "Free Skill upgrade " + Skill.Speed } }
					);
				}
			);
		}

		private void ShowUpgradeEffectOnCostume(GameObject effectPrefab, Vector3 screenPosition)
		{
			elbeRo.Pooling.GameObjectPool.Instantiate(effectPrefab, this.cachedTransform, screenPosition);
		}

		private Vector3 GetTrailEffectTargetScreenPosition()
		{
			// Maps the effect target through the current UI camera's viewport and back to world
			// space. The resulting point is used both as the trail's end and as the spawn point of
			// the upgrade effect.
			var viewportPosition = UICamera.currentCamera.WorldToViewportPoint(effectTarget.position);
			return UICamera.currentCamera.ViewportToWorldPoint(viewportPosition);
		}

		private void ShowTrailEffect(Transform from, System.Action onCompleted)
		{
			// Reads the target position when the trail starts, so it follows where the costume is
			// at that moment.
			Vector3 livePosition = GetTrailEffectTargetScreenPosition();
			ShowUpgradeTrailEffect(from.position, livePosition, onCompleted);
		}
		
		public void ShowUpgradeTrailEffect(Vector3 fromScreenPosition, Vector3 toScreenPosition, System.Action onCompleted)
		{
			GameObject trailInstance = elbeRo.Pooling.GameObjectPool.Instantiate(upgradeTrailEffect, this.cachedTransform, fromScreenPosition);

			// Moves the trail over 0.5 seconds. On arrival it stops emission, including child
			// systems, so the existing particles fade out, and then runs the callback.
			Go.to(trailInstance.transform, 0.5f, new GoTweenConfig().position(toScreenPosition).onComplete((goTween) =>
			{
				ParticleSystem particle = trailInstance.GetComponent<ParticleSystem>();
				particle.Stop(withChildren: true);

				if (onCompleted != null)
				{
					onCompleted();
				}
			}));
		}

		protected void OpenMoreCoinsMenu()
		{
			// The coin menu is activated while the screen is faded. MenuDeactivationType.None
			// leaves this menu active underneath it.
			CameraFade.FadeIn(() =>
			{
				MenuManager.Instance.ActivateMenu(UIPurchaseCreditsButtonOffer.GetMoreCoinsMenu(), null, MenuDeactivationType.None);
				CameraFade.FadeOut();
			});
		}
	}
}
