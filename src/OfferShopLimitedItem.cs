/*
 * Once the shown limited offer's duration has run out and the current menu isn't pending, this
 * switches to the Shop menu each frame.
 */
using elbeRo.Singleton;
using elbeRo.UI.Window;

/// <summary>
/// Offer shop limited item.
/// </summary>
public sealed class OfferShopLimitedItem : UILimitedItem
{
	public void Update()
    {
        if (limitedItem.IsDurationExceeded() && !MenuManager.Instance.CurrentMenu.IsPending)
        {
            MenuManager.Instance.ActivateMenu("Shop");
        }
    }
}
