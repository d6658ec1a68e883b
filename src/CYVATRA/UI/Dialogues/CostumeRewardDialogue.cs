/*
 * Dialog that shows a costume's preview image with an OK button that closes it. Show stores the
 * costume and UpdateData draws the sprite from it, so a costume must be passed before the dialog
 * fills in.
 */
using elbeRo.AssetVerifier.Attributes;
using elbeRo.Legacy.NGUIExtensions.Extension;
using elbeRo.Singleton;
using elbeRo.UI.Window;
using CYVATRA.Game.Costumes;
using UnityEngine;

namespace CYVATRA.UI.Dialogues
{
    [AddComponentMenu("CYVATRA/LevelEditor/UI/Dialogues/Costume Reward Dialogue")]
    public sealed class CostumeRewardDialogue : AbstractDialog<CostumeRewardDialogue>
    {
        [SerializeField] private GameObject okButton;
        [SerializeField, VerifyNotNull] private UILabel titleLabel = null;
        [SerializeField, VerifyNotNull] private UISprite costumeSprite = null;

        private CostumeItem costume = null;

        protected override void OnAwake()
        {
            base.OnAwake();

            // The OK button is optional; without it, closing relies on the base close-button,
            // blocker or Escape handling.
            if (okButton)
                UIEventListener.Get(okButton).onClick = HandleOKButtonClickEvent;
        }

        #region Public methods
        public void Show(CostumeItem costume)
        {
            this.costume = costume;

            ShowInternal();
        }
        #endregion

        public override void UpdateData()
        {
            costumeSprite.ApplySerializedSprite(costume.PreviewImage, false, true);
        }

        private void HandleOKButtonClickEvent(GameObject go)
        {
            Hide();
        }
    }
}
