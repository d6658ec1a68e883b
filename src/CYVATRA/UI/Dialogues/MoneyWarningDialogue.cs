/*
 * Plain modal dialog with no data to fill; Show only passes the optional onHide callback to the
 * base.
 */
using System;
using UnityEngine;

namespace CYVATRA.UI.Dialogues
{
    public sealed class MoneyWarningDialogue : AbstractDialog<MoneyWarningDialogue>
    {
        #region Public methods
        public void Show(Action onHide = null)
        {
            ShowInternal(onHide);
        }
        #endregion

        public override void UpdateData()
        {
        }
    }
}
