/*
 * Base of modal dialogs: one scene object each, reached through its singleton. ShowInternal
 * activates the dialog, fills it (UpdateData) and runs onCompleted once it is shown; Hide
 * deactivates it and runs the onHide given to ShowInternal, then its own onComplete. Shown dialogs
 * stack: only the top one, while it is not hiding, takes the back button.
 */
using System;
using System.Collections.Generic;
using elbeRo.Singleton;
using UnityEngine;

namespace elbeRo.UI.Window
{
    public interface IModalDialog
    {
        bool Hide(Action onComplete = null);
    }

    internal static class ShownModalDialogs
    {
        /// <summary>Every dialog type's shown dialogs, in the order they were shown.</summary>
        internal static readonly List<IModalDialog> Stack = new List<IModalDialog>();
    }

    public abstract class AbstractModalDialog<T> : MonoBehaviourSingleton<T>, IModalDialog where T : MonoBehaviour, IModalDialog, ISingleton
    {
        private static List<IModalDialog> shown { get { return ShownModalDialogs.Stack; } }

        private Action onHide;

        public bool IsHiding { get; private set; }

        protected bool UseBackButton
        {
            get
            {
                // Dialogs of a scene that was unloaded no longer count.
                GameObject[] roots = UnityEngine.SceneManagement.SceneManager.GetActiveScene().GetRootGameObjects();
                shown.RemoveAll(d => Array.IndexOf(roots, ((MonoBehaviour)d).transform.root.gameObject) < 0);
                return !IsHiding && shown.Count > 0 && ReferenceEquals(shown[shown.Count - 1], this);
            }
        }

        public abstract void UpdateData();

        public abstract void SetInteractable(bool interactable);

        protected virtual void Update()
        {
        }

        /// <summary>False when the dialog is already shown.</summary>
        protected virtual bool ShowInternal(Action onHide = null, Action onCompleted = null)
        {
            if (shown.Contains(this))
                return false;
            shown.Add(this);
            this.onHide = onHide;
            cachedGameObject.SetActive(true);
            UpdateData();
            if (onCompleted != null)
                onCompleted();
            return true;
        }

        /// <summary>False when the dialog is not shown or already hiding.</summary>
        public virtual bool Hide(Action onComplete = null)
        {
            if (!shown.Contains(this) || IsHiding)
                return false;
            IsHiding = true;
            shown.Remove(this);
            cachedGameObject.SetActive(false);
            IsHiding = false;
            Action hidden = onHide;
            onHide = null;
            if (hidden != null)
                hidden();
            if (onComplete != null)
                onComplete();
            return true;
        }

        /// <summary>What the close button and the background do: hide the dialog.</summary>
        protected virtual void PerformDefaultAction()
        {
            Hide();
        }
    }
}
