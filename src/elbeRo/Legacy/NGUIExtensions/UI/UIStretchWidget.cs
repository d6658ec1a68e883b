/*
 * A widget stretched over the widgets below it: ApplyStretch sets its width to theirs laid side by
 * side and its height to the tallest, plus the padding.
 */
using System.Linq;
using UnityEngine;

namespace elbeRo.Legacy.NGUIExtensions.UI.Stretching
{
    public class UIStretchWidget : UIWidget
    {
        [SerializeField]
        private int padding;

        public void ApplyStretch()
        {
            UIWidget[] children = GetComponentsInChildren<UIWidget>().Where(w => w != this && w.gameObject.activeInHierarchy).ToArray();
            width = children.Sum(w => w.width) + 2 * padding;
            height = (children.Length > 0 ? children.Max(w => w.height) : 0) + 2 * padding;
        }
    }
}
