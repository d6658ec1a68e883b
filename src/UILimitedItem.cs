/*
 * A shop tile for a limited offer: it holds the offer's costume and the offer, and shows the
 * costume's name and the offer's time left. Starting the deal starts the offer's countdown.
 */
using CYVATRA.Game.Costumes;
using elbeRo.Extensions;

using UnityEngine;

public class UILimitedItem : MonoBehaviour
{
	[SerializeField]
	private UILabel costumeLabel;
	[SerializeField]
	private UILabel timeLeftLabel;

	protected ShopLimitedItem limitedItem;

	public CostumeItem Costume { get; private set; }

	public void SetCostume(CostumeItem costume)
	{
		Costume = costume;
	}

	public void UpdateLabels(ShopLimitedItem item)
	{
		limitedItem = item;
		costumeLabel.text = item.Costume.CostumeName;
		timeLeftLabel.text = item.TimeLeft.ToDayTimeString();
	}

	public void StartDeal()
	{
		limitedItem.StartOffer();
		UpdateLabels(limitedItem);
	}
}
