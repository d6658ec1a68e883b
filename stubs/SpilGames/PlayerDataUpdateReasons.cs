// Stand-in for the Spil SDK's player-data helpers: the reasons handed on with a change of the
// player's money. Only the values this project names.
namespace SpilGames.Unity.Helpers.PlayerData
{
    public enum PlayerDataUpdateReasons { IAP, DailyBonus, RewardedVideo, ItemBought }
}
