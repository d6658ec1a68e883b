using elbeRo.AssetVerifier.Attributes;
using elbeRo.UI.Window;
using elbeRo.Localization;
using UnityEngine;
using elbeRo.Platform;

namespace CYVATRA.UI.Dialogues
{
    public sealed class CopyrightDialogue : AbstractDialog<CopyrightDialogue>
    {
        [SerializeField, VerifyNotNull] private GameObject termsOfUseButton = null;
        [SerializeField, VerifyNotNull] private GameObject privacyPolicyButton = null;
        [SerializeField, VerifyNotNull] private GameObject parentsButton = null;
        [SerializeField, VerifyNotNull] private UILabel versionLabel = null;
        [SerializeField] private string softwareVersionLocaID;
        [SerializeField] private string unityCopyrightLocaID;

        [SerializeField, TextArea(1, 1)] private string privacyPolicyURL;
        [SerializeField, TextArea(1, 1)] private string termsOfUseURL;
        [SerializeField, TextArea(1, 1)] private string parentsURL;

        #region Public methods
        public void Show()
        {
            this.ShowInternal();
        }
        #endregion

        public override void UpdateData()
        {
            // Assigning with = replaces any earlier handler, so calling UpdateData again does not
            // stack duplicate click handlers.
            UIEventListener.Get(termsOfUseButton).onClick = HandleTermsOfUseButtonClickedEvent;
            UIEventListener.Get(privacyPolicyButton).onClick = HandlePrivacyPolicyButtonClickedEvent;
            UIEventListener.Get(parentsButton).onClick = HandleParentsButtonClickedEvent;

            string version = RuntimePlayerSettings.BundleVersion;

            string unityText = Localizer.Get(unityCopyrightLocaID);
            string softwareText = Localizer.Get(softwareVersionLocaID).Replace("[x]", version) + "\n" + unityText;

            versionLabel.text = softwareText;
        }

        private void HandleTermsOfUseButtonClickedEvent(GameObject go)
        {
            Application.OpenURL(termsOfUseURL);
        }

        private void HandlePrivacyPolicyButtonClickedEvent(GameObject go)
        {
            Application.OpenURL(privacyPolicyURL);
        }

        private void HandleParentsButtonClickedEvent(GameObject go)
        {
            Application.OpenURL(parentsURL);
        }
    }
}
