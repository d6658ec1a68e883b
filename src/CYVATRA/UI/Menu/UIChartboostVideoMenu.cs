/*
 * The menu that follows a rewarded video for coins: a video watched to the end gives the coins
 * the game settings name; otherwise the menu says that no coins were given.
 */
using CYVATRA.GameLogic;
using elbeRo.Extensions;
using elbeRo.Localization;
using elbeRo.UI.Window;
using SpilGames.Unity.Helpers.PlayerData;
using UnityEngine;

namespace CYVATRA.UI.Menu
{
    public class UIChartboostVideoMenu : elbeRo.UI.Window.Menu
    {
        [SerializeField]
        private UILabel messageLabel;

        public void UpdateMenu(bool success)
        {
            if (success)
            {
                LocalPlayer.AddCredits(GameSettings.RewardedVideoCoins, MoneyType.Coin, PlayerDataUpdateReasons.RewardedVideo, "RewardedVideo");
                messageLabel.text = "+" + GameSettings.RewardedVideoCoins.IntToStringCulture();
            }
            else
            {
                messageLabel.text = Localizer.Get("video_not_finished_txt");
            }
        }
    }
}
