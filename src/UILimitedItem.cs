/*
 * A shop tile for a limited offer: it holds the offer's costume and the offer, and starting the
 * deal starts the offer's countdown.
 */
using CYVATRA.Game.Costumes;

using UnityEngine;

public class UILimitedItem : MonoBehaviour
{
	protected ShopLimitedItem limitedItem;

	public CostumeItem Costume { get; private set; }

	public void SetCostume(CostumeItem costume)
	{
		Costume = costume;
	}

	public void UpdateLabels(ShopLimitedItem item)
	{
		limitedItem = item;
	}

	public void StartDeal()
	{
		limitedItem.StartOffer();
	}
}
