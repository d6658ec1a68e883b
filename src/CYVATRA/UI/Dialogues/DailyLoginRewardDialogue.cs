/*
 * Dialog that shows the coin amount granted by the daily login bonus, formatted with
 * IntToStringCulture. Show stores the amount, and UpdateData writes it to the label when one is
 * assigned.
 */
using elbeRo.AssetVerifier.Attributes;
using elbeRo.Extensions;
using UnityEngine;

namespace CYVATRA.UI.Dialogues
{
    [AddComponentMenu("CYVATRA/LevelEditor/UI/Dialogues/Daily Login Reward Dialogue")]
    public sealed class DailyLoginRewardDialogue : AbstractDialog<DailyLoginRewardDialogue>
    {
        [SerializeField] private UILabel coinsLabel = null;

        private int coinAmount;

        #region public methods
        public void Show(int coinAmount)
        {
            this.coinAmount = coinAmount;

            ShowInternal();
        }
        #endregion

        public override void UpdateData()
        {
            if (coinsLabel != null)
                coinsLabel.text = coinAmount.IntToStringCulture();
        }
    }
}
