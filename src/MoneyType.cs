/// <summary>
/// The player's currencies, in the order of their player-pref names in CurrencyUtils.
/// </summary>
public enum MoneyType
{
	Coin,
	Bill,
	Star,
}
