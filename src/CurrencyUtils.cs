/// <summary>
/// Maps each money type to the player-pref name that holds its balance.
/// </summary>
public sealed class CurrencyUtils
{
	public static string GetMoneyPlayerPrefName(MoneyType type)
	{
		return names[(int)type];
	}
	
	private static string[] names = {
		"CreditsCoin",
		"CreditsBill",
		"CreditsStar",
	};
}
