/*
 * The prize wheel dialog, as far as the shop opens it. The wheel's free spin comes the settings'
 * initial delay after it is first asked for, then again a free-spin duration after each showing.
 * The keys name the saved free-spin flags that the shop sets.
 */
using System;
using CYVATRA.GameLogic;
using elbeRo.Platform;

namespace CYVATRA.UI.Dialogues.PrizeWheel
{
    public static class PrizeWheelReward
    {
        public const string FreeSpinAvailableKey = "PrizeWheel.FreeSpinAvailable";
        public const string FreeSpinButtonActiveKey = "PrizeWheel.FreeSpinButtonActive";
        public const string NextFreeSpinKey = "PrizeWheel.NextFreeSpin";
    }

    public sealed class UIPrizeWheelDialog : AbstractDialog<UIPrizeWheelDialog>
    {
        /// <summary>The login bonus day the wheel was shown for.</summary>
        public int Day { get; private set; }

        public static bool IsWheelAvailable()
        {
            if (!PlayerPrefsManager.GetBool(PrizeWheelReward.NextFreeSpinKey + ".Set"))
            {
                SetNextFreeSpin(GameSettings.FreeSpinInitialDelay);
            }
            return DateTime.Now >= PlayerPrefsManager.GetObject(PrizeWheelReward.NextFreeSpinKey, DateTime.MaxValue);
        }

        public void Show(int day)
        {
            Day = day;
            SetNextFreeSpin(GameSettings.FreeSpinDuration);
            PlayerPrefsManager.SetBool(PrizeWheelReward.FreeSpinAvailableKey, false);
            ShowInternal();
        }

        public override void UpdateData()
        {
        }

        private static void SetNextFreeSpin(TimeSpan delay)
        {
            PlayerPrefsManager.SetBool(PrizeWheelReward.NextFreeSpinKey + ".Set", true);
            PlayerPrefsManager.SetObject(PrizeWheelReward.NextFreeSpinKey, DateTime.Now + delay);
        }
    }
}
