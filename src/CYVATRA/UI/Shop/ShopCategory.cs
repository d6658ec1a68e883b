/*
 * One tab of the shop: its button and the grid it shows. Activating the tab shows the grid with
 * fresh tiles; deactivating hides it.
 */
using System;
using UnityEngine;

namespace CYVATRA.UI.Shop
{
    public enum ShopCategoryType
    {
        Outfits,
        Powers,
        Sale,
    }

    public class ShopCategory : MonoBehaviour
    {
        [SerializeField]
        private UIButton button;
        [SerializeField]
        private UIGridExtended categoryGrid;

        public UIButton Button { get { return button; } }

        public UIGridExtended CategoryGrid { get { return categoryGrid; } }

        public void Activate(Action onComplete, bool immediately)
        {
            categoryGrid.gameObject.SetActive(true);
            categoryGrid.UpdateData();
            if (onComplete != null)
                onComplete();
        }

        public void Deactivate(Action onComplete, bool immediately)
        {
            categoryGrid.gameObject.SetActive(false);
            if (onComplete != null)
                onComplete();
        }
    }
}
