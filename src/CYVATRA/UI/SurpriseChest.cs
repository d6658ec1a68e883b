/*
 * Shows a reward chest. SetReward stores the prize and fills the icon, the label and an optional
 * 3D preview. OpenChest starts the open animation, hides the button, and after rewardTime seconds
 * marks the chest opened, notifies OnChestOpened and unlocks the prize. CleanUp runs on both
 * enable and disable; it returns the preview to the pool and cancels a pending open.
 */
using elbeRo;
using elbeRo.AssetVerifier.Attributes;
using elbeRo.General;
using elbeRo.Pooling;
using elbeRo.Legacy.NGUIExtensions.Extension;
using System;
using UnityEngine;
using elbeRo.Localization;
using CYVATRA.Game;
using CYVATRA.Shop;
using CYVATRA.Shop.Packages.Unlockables;

namespace CYVATRA.UI
{
	public class SurpriseChest : CachedMonoBehaviour
	{
		/// <summary>
		/// Invoked when the open delay ends, before the prize is unlocked.
		/// </summary>
		public System.Action<SurpriseChest> OnChestOpened;

		public bool IsOpened { get; set; }

		public GameObject OpenButton
		{
			get
			{
				return this.button;
			}
		}

		private Animator Animator
		{
			get
			{
				if (this.cachedAnimator == null)
				{
					this.cachedAnimator = this.GetComponent<Animator>();
				}
				return this.cachedAnimator;
			}
		}

		public Transform EffectContainer
		{
			get
			{
				return prizeIcon.transform;
			}
		}

		public AbstractPrizeItem RewardItem { get; private set; }

		public int RewardAmount { get; private set; }

		/// <summary>
		/// Animator parameter hashes are computed on first use, with -1 marking one not yet
		/// computed.
		/// </summary>
		private int ClosedChestHash
		{
			get
			{
				if (this.closedChestHash == -1)
				{
					this.closedChestHash = Animator.StringToHash("CloseChest");
				}
				return this.closedChestHash;
			}
		}
		
		private int OpenChestHash
		{
			get
			{
				if (this.openChestHash == -1)
				{
					this.openChestHash = Animator.StringToHash("OpenChest");
				}
				return this.openChestHash;
			}
		}

		[SerializeField]
		private float rewardTime = 1.5f;

		[VerifyNotNull]
		[SerializeField]
		private GameObject button;

		[VerifyNotNull]
		[SerializeField]
		private UISprite prizeIcon;

		[VerifyNotNull]
		[SerializeField]
		private Transform previewMeshRoot;

		[VerifyNotNull]
		[SerializeField]
		private UILabel prizeLabel;
		
		private int closedChestHash = -1;
		
		private int openChestHash = -1;
		
		private Animator cachedAnimator;

		private GameObject previewMeshInstance;
		
		private elbeRo.General.Coroutine openChestRoutine;
		
		protected override void OnEnable()
		{
			base.OnEnable();
			this.CleanUp();
		}

		private void OnDisable()
		{
			this.CleanUp();
		}

		public void OpenChest()
		{
			Animator.SetTrigger(this.OpenChestHash);
			this.OpenButton.SetActive(false);
			
			// The reward is handed out only after this delay. Disabling the object first kills the
			// routine, so no reward is given.
			this.openChestRoutine = elbeRo.General.Coroutine.WaitForSeconds(
				this.rewardTime,
				() => HandleChestOpened());
		}

		public void CloseChest()
		{
			this.IsOpened = false;
			Animator.SetTrigger(this.ClosedChestHash);
			this.OpenButton.SetActive(true);
		}

		public void SetReward(AbstractPrizeItem reward, int rewardAmount)
		{
			this.RewardItem = reward;
			this.RewardAmount = rewardAmount;

			// The flat icon shows only when the prize has no 3D preview prefab.
			this.prizeIcon.gameObject.SetActive(!this.RewardItem.HasUIPrefab);
			this.prizeIcon.ApplySerializedSprite(this.RewardItem.PrizeIcon, tryLoadSpriteFromAtlas: true, resizeWidgetToSpriteDimensions: false);

			// An amount of 0 or 1 shows the localized "New". Larger amounts show a count, such as
			// "+ 5".
			if (rewardAmount <= 1)
			{
				this.prizeLabel.text = elbeRo.Localization.Localizer.Get("New");
			}
			else
			{
				this.prizeLabel.text = "+ " + this.RewardAmount;
			}

			// A preview of an earlier prize goes back to the pool first.
			if (this.previewMeshInstance)
			{
				GameObjectPool.ReturnToPool(this.previewMeshInstance);
				this.previewMeshInstance = null;
			}

			if (this.RewardItem.HasUIPrefab)
			{
				this.previewMeshInstance = GameObjectPool.Instantiate(this.RewardItem.PrizeUIPrefab, this.previewMeshRoot);
				// The prefab's own world position and rotation serve as the instance's local
				// offset under previewMeshRoot.
				previewMeshInstance.transform.localPosition = this.RewardItem.PrizeUIPrefab.transform.position;
				previewMeshInstance.transform.localRotation = this.RewardItem.PrizeUIPrefab.transform.rotation;
			}
		}

		private void CleanUp()
		{
			if (this.previewMeshInstance)
			{
				GameObjectPool.ReturnToPool(this.previewMeshInstance);
				this.previewMeshInstance = null;
			}

			if (this.openChestRoutine != null)
			{
				this.openChestRoutine.KillCoroutine();
				this.openChestRoutine = null;
			}
		}

		private void HandleChestOpened()
		{
			this.IsOpened = true;

			if (this.OnChestOpened != null)
			{
				this.OnChestOpened(this);
			}

			// The flag and callback above run even when no reward item is set; the unlock is
			// skipped in that case.
			if (this.RewardItem)
			{
				this.RewardItem.UnlockPrizeItem(this.RewardAmount);
			}
		}
	}
}
