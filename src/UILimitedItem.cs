/*
 * A shop tile for a limited offer: it holds the offer's costume and the offer, and shows the
 * costume's name and the offer's time left. Starting the deal starts the offer's countdown.
 */
using CYVATRA.Game.Costumes;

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
		System.TimeSpan left = item.TimeLeft;
		timeLeftLabel.text = string.Format("{0:D2}:{1:D2}:{2:D2}", (int)left.TotalHours, left.Minutes, left.Seconds);
	}

	public void StartDeal()
	{
		limitedItem.StartOffer();
		UpdateLabels(limitedItem);
	}
}
