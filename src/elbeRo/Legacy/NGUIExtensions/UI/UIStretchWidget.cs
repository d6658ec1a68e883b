/*
 * Stretches a widget over the widgets below it: ApplyStretch sets its width to theirs laid side by
 * side and its height to the tallest, plus the padding.
 */
using System.Linq;
using UnityEngine;

namespace elbeRo.Legacy.NGUIExtensions.UI.Stretching
{
    public class UIStretchWidget : MonoBehaviour
    {
        [SerializeField]
        private UIWidget widget;
        [SerializeField]
        private int padding;

        public void ApplyStretch()
        {
            UIWidget[] children = widget.GetComponentsInChildren<UIWidget>().Where(w => w != widget && w.gameObject.activeInHierarchy).ToArray();
            widget.width = children.Sum(w => w.width) + 2 * padding;
            widget.height = (children.Length > 0 ? children.Max(w => w.height) : 0) + 2 * padding;
        }
    }
}
