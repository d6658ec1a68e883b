/*
 * Offer panel for a pack. It replaces the airtime label with a localized max-amount text in
 * yellow. It also wires an optional back button that opens the shop on its sale category with
 * ShowWheelDirectly turned off.
 */
using UnityEngine;

using elbeRo.Platform;

using CYVATRA.Shop.Packages;
using CYVATRA.UI.Shop;

/// <summary>
/// Offer shop pack item.
/// </summary>
public sealed class OfferShopPackItem : UIShopPackItem
{
	[SerializeField]
	private GameObject backButton;

	protected override void Awake()
	{
		base.Awake();
		if (backButton)
		{
			UIEventListener.Get(backButton).onClick = HandleBackButtonClickEvent;
		}
	}

	public override void UpdatePackageData(BasicPackage package)
	{
		// The base update runs first, so the label text and colour set below are the last ones
		// written.
		base.UpdatePackageData(package);
		if (airtime)
		{
			airtime.text = elbeRo.Localization.Localizer.Get("get_max_amount_txt");
			airtime.color = Color.yellow;
		}
	}

	private void HandleBackButtonClickEvent(GameObject go)
	{
		PlayerPrefsManager.SetBool("ShowWheelDirectly", false);
		AbstractShopMenu.ActivateMenuWithCategory(ShopCategoryType.Sale);
	}
}
