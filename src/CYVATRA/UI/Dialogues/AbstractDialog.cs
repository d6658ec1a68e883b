/*
 * Base class for the game's modal dialogs, built on the window framework's modal dialog. It starts
 * the dialog inactive and routes the close button, the background blocker and the Escape or Cancel
 * input to overridable handlers. While the dialog animates in or out it disables the dialog's
 * colliders so no button fires mid-transition. Subclasses add Show methods that store their
 * arguments and call ShowInternal, and they override PerformDefaultAction or HandleEscapeEvent to
 * change what closing does.
 */
using elbeRo.Singleton;
using elbeRo.UI.Window;
using System;
using UnityEngine;

namespace CYVATRA.UI.Dialogues
{
    public abstract class AbstractDialog<T> : AbstractModalDialog<T> where T : MonoBehaviour, IModalDialog, ISingleton
    {
        [SerializeField, Tooltip("The background, if a widget component is attached it will fade in and out\n" +
            "if a box collider is attached it will close the dialog when being  clicked")]
        private GameObject blocker = null;
        [SerializeField] protected GameObject closeButton = null;

        protected override void OnAwake()
        {
            base.OnAwake();

            NGUITools.SetActive(cachedGameObject, false);
            if (closeButton)
                UIEventListener.Get(closeButton).onClick += HandleCloseButtonClickedEvent;
            if (blocker)
                UIEventListener.Get(blocker).onClick += HandleBlockerClickedEvent;
        }

        protected override void Update()
        {
            if (Input.GetKeyUp(KeyCode.Escape) || Input.GetButtonUp("Cancel"))
            {
                if (UseBackButton)
                    HandleEscapeEvent();
            }
        }

        #region Public methods
        protected override bool ShowInternal(Action onHide = null, Action onCompleted = null)
        {
            SetInteractable(false);
            // The completion callback is wrapped so colliders come back only after the show
            // transition finishes; the caller's callback runs after that.
            bool result = base.ShowInternal(onHide, () =>
            {
                SetInteractable(true);
                if (onCompleted != null)
                    onCompleted();
            });
            // Builds the NGUI draw calls for the dialog right away instead of on the panel's next
            // update.
            NGUITools.ImmediatelyCreateDrawCalls(cachedGameObject);
            return result;
        }

        // Sets all UI elements interactable or non-interactable
        // NGUI can't remove raycast in *all* cases
        public override void SetInteractable(bool interactable)
        {
            // Passing true includes colliders on inactive children, so elements activated later
            // still follow the current state. The blocker's collider is skipped, so a background
            // click can still reach HandleBlockerClickedEvent.
            Collider[] showPanels = GetComponentsInChildren<Collider>(true);
            foreach (var panel in showPanels)
            {
                if (panel.gameObject != blocker)
                    panel.enabled = interactable;
            }
        }

        public override bool Hide(Action onComplete = null)
        {
            // Colliders are disabled before the base hide so buttons can't fire again while the
            // hide transition runs.
            SetInteractable(false);
            return base.Hide(onComplete);
        }
        #endregion

        #region Virtual methods
        // The blocker is the screen surrounding the dialog.
        // Clicking it can cause the dialog to close.
        protected virtual void HandleBlockerClickedEvent(GameObject go)
        {
            if (!IsHiding)
                PerformDefaultAction();
        }

        // Default behaviour: close dialog
        protected virtual void HandleCloseButtonClickedEvent(GameObject go)
        {
            PerformDefaultAction();
        }

        // Handle escape key (Keyboard or Android back button)
        // Default: Trigger OnClick for whatever button is returned under the "Close button" property
        protected virtual void HandleEscapeEvent()
        {
            if (closeButton)
                closeButton.SendMessage("OnClick");
        }
        #endregion
    }
}
