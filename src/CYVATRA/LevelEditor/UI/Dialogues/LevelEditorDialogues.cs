/*
 * The level editor's dialogs. The loading dialog runs while a level is shared: it ends when the
 * background work tells its state, or at the latest after its maximum loading time, and tells
 * whether it ended well. The saved-level dialog tells how sharing a level went; the error message
 * dialog tells why something can't be done.
 */
using System;
using CYVATRA.LevelEditor.Level;
using CYVATRA.UI.Dialogues;
using elbeRo.Localization;
using UnityEngine;

namespace CYVATRA.LevelEditor.UI.Dialogues
{
    public sealed class LoadingDialogue : AbstractDialog<LoadingDialogue>
    {
        public enum LoadingState
        {
            Loading,
            Success,
            Failure,
        }

        [SerializeField]
        private UILabel messageLabel;

        /// <summary>
        /// Setting the state through the property ends the dialog, while Show sets this field
        /// directly so resetting it to Loading doesn't.
        /// </summary>
        private LoadingState backgroundLoadingState;
        private Action<bool> onFinished;
        private float elapsed;

        /// <summary>
        /// Seconds before a pending load ends as a failure; with the default of 0, the first Update
        /// while loading ends it at once.
        /// </summary>
        public float MaximumLoadingTime { get; set; }

        public LoadingState BackgroundLoadingState
        {
            get { return backgroundLoadingState; }
            // Success ends with true and Failure with false; setting Loading only stores the
            // state.
            set
            {
                backgroundLoadingState = value;
                if (value != LoadingState.Loading)
                    Finish(value == LoadingState.Success);
            }
        }

        /// <summary>
        /// Resets the timer and state so a reused dialog starts counting again from zero.
        /// </summary>
        public void Show(string locaId, Action<bool> onFinished)
        {
            messageLabel.text = Localizer.Get(locaId);
            this.onFinished = onFinished;
            elapsed = 0;
            backgroundLoadingState = LoadingState.Loading;
            ShowInternal();
        }

        public override void UpdateData()
        {
        }

        /// <summary>
        /// The timeout applies only while still loading, so a state set in time wins over it.
        /// </summary>
        protected override void Update()
        {
            base.Update();
            elapsed += Time.deltaTime;
            if (backgroundLoadingState == LoadingState.Loading && elapsed >= MaximumLoadingTime)
                Finish(false);
        }

        /// <summary>
        /// The callback is taken and cleared before hiding, so it runs at most once even if the
        /// timeout and a state change both arrive, and a callback that calls Show again keeps its
        /// new callback.
        /// </summary>
        private void Finish(bool success)
        {
            Action<bool> finished = onFinished;
            onFinished = null;
            Hide();
            if (finished != null)
                finished(success);
        }
    }

    public sealed class LevelSavedDialogue : AbstractDialog<LevelSavedDialogue>
    {
        [SerializeField]
        private UILabel titleLabel;
        [SerializeField]
        private UILabel messageLabel;
        [SerializeField]
        private UILabel buttonLabel;

        public SaveData Level { get; private set; }

        /// <summary>
        /// The button text is shown as given, unlike the localized title and message; Level stays
        /// readable for whoever handles the close.
        /// </summary>
        public void Show(string titleLocaId, string messageLocaId, string buttonText, SaveData level, Action onClose)
        {
            titleLabel.text = Localizer.Get(titleLocaId);
            messageLabel.text = Localizer.Get(messageLocaId);
            buttonLabel.text = buttonText;
            Level = level;
            ShowInternal(onClose);
        }

        public override void UpdateData()
        {
        }
    }

    public sealed class ErrorMessageDialogue : AbstractDialog<ErrorMessageDialogue>
    {
        [SerializeField]
        private UILabel messageLabel;
        [SerializeField]
        private UILabel buttonLabel;

        /// <summary>
        /// The button text is shown unlocalized, as passed in.
        /// </summary>
        public void Show(string locaId, string buttonText)
        {
            messageLabel.text = Localizer.Get(locaId);
            buttonLabel.text = buttonText;
            ShowInternal();
        }

        public override void UpdateData()
        {
        }
    }
}
