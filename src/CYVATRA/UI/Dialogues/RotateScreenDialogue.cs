/*
 * Modal dialog with no content to fill; its empty default action keeps blocker and close-button
 * clicks from dismissing it.
 */
using UnityEngine;

namespace CYVATRA.UI.Dialogues
{
    public sealed class RotateScreenDialogue : AbstractDialog<RotateScreenDialogue>
    {
        #region Public methods
        public void Show()
        {
            ShowInternal();
        }
        #endregion

        public override void UpdateData()
        {
        }

        protected override void PerformDefaultAction()
        {
        }
    }
}
