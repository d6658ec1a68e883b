/*
 * Extends the costume pack preview with a bonus coin label filled after the base package data, and
 * empty for packages that are not a MultiPack.
 */
using elbeRo;
using elbeRo.AssetVerifier.Attributes;
using elbeRo.Extensions;
using elbeRo.Localization;
using elbeRo.Singleton;
using elbeRo.UI.Window;
using CYVATRA.Game;
using CYVATRA.Game.Dolphin;
using CYVATRA.Level;
using CYVATRA.Shop;
using CYVATRA.Shop.Packages;
using CYVATRA.Shop.Packages.Unlockables;
using UnityEngine;

namespace CYVATRA.UI.Shop
{
	public class StarterPackPreview : CostumePackPreview
	{
		[Header("Starter Pack Data")]
		[SerializeField]
		protected UILabel coinsLabel;

		protected override void UpdatePackageData()
		{
			base.UpdatePackageData();

			if (coinsLabel)
			{
				// "n0" adds group separators with no decimals, e.g. 12500 becomes 12,500.
				coinsLabel.text = (package is MultiPack) ? (package as MultiPack).BonusCoins.ToString("n0") : string.Empty;
			}
		}
	}
}
