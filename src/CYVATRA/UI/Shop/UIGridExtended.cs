/*
 * A grid of shop tiles. FillGrid builds the tiles and UpdateData rebuilds them; each tile knows its
 * grid and its index in it. ClearItems hands a container's pooled children back to the pool.
 */
using System.Linq;
using elbeRo.General;
using elbeRo.Pooling;
using UnityEngine;

namespace CYVATRA.UI.Shop
{
    public abstract class UIGridExtended : CachedMonoBehaviour
    {
        private UIGrid grid;

        public UIGrid Grid
        {
            get { return grid ? grid : grid = GetComponent<UIGrid>() ?? cachedGameObject.AddComponent<UIGrid>(); }
        }

        public abstract void FillGrid();

        public virtual void UpdateData()
        {
            FillGrid();
        }
    }

    public abstract class UIGridItem : CachedMonoBehaviour
    {
        /// <summary>While true, a click on the tile selects it.</summary>
        protected bool clickSelection;

        public int Index { get; set; }

        public UIGridExtended Grid { get; set; }

        public virtual void UpdateData()
        {
        }

        protected virtual void OnDisable()
        {
        }
    }
}

namespace elbeRo.Legacy.NGUIExtensions.Extension
{
    public static class WidgetContainerExtension
    {
        /// <summary>Returns the children that hold a T to their pool.</summary>
        public static void ClearItems<T>(this Component container, bool includeInactive = true)
        {
            foreach (Transform child in container.transform.children.ToArray())
            {
                if (child.gameObject.GetComponent<T>() != null && (includeInactive || child.gameObject.activeSelf))
                {
                    GameObjectPool.ReturnToPool(child.gameObject);
                }
            }
        }
    }
}
