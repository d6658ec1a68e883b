/*
 * Fills an NGUI grid with shop cards for the PowerUpManager's power-ups and applies purchases to
 * them. FillGrid spawns cards from hidden template prefabs through the object pool and then
 * repositions the grid. Every single power-up gets a card, and each deal gets one while it is
 * still offered. Buy enables the bought power-ups and broadcasts OnBought to the cards.
 * Single-item cards then switch to their bought state, and the card for a bought deal removes
 * itself.
 */
namespace CYVATRA.UI.Shop
{
    using elbeRo;
    using elbeRo.Legacy.NGUIExtensions.Extension;
    using elbeRo.Pooling;
    using CYVATRA.Legacy;
    using CYVATRA.PowerUp;
    using UnityEngine;

    [AddComponentMenu("CYVATRA/UI/Shop Powers Grid")]
    public sealed class ShopPowersGrid : UIGridExtended
    {
        [SerializeField]
        private GameObject gridPowerDealPrefab;

        [SerializeField]
        private GameObject gridPowerPrefab;

        protected override void Awake()
        {
            base.Awake();

            // Templates are hidden so that only spawned copies appear; InstantiatePowerUp
            // activates each copy.
            if (gridPowerPrefab)
            {
                NGUITools.SetActive(this.gridPowerPrefab, false);
            }

            if (gridPowerDealPrefab)
            {
                NGUITools.SetActive(this.gridPowerDealPrefab, false);
            }
        }

        public override void FillGrid()
        {
            // Existing cards are cleared first, so each call rebuilds the whole grid, and with no
            // PowerUpManager the grid stays empty.
            Grid.ClearItems<UIGridItem>();

            if (!PowerUpManager.Instance) return;

            var powerUps = PowerUpManager.Instance.PowerUps;

            for (int i = 0; i < powerUps.Count; ++i)
            {
                PowerUpBase powerUp = powerUps[i];

                if (powerUp is PowerUpItem)
                {
                    InstantiatePowerUp<ShopPowerItem, PowerUpItem>(powerUp as PowerUpItem, gridPowerPrefab);
                }
                else if (powerUp is PowerUpDeal)
                {
                    // A deal gets no card once it is owned or when AllPowersAvailable returns
                    // false.
                    if (PowerUpManager.Instance.OwnsPowerUp(powerUp.Id) || !(powerUp as PowerUpDeal).AllPowersAvailable())
                    {
                        continue;
                    }

                    InstantiatePowerUp<ShopPowerBase, PowerUpDeal>(powerUp as PowerUpDeal, gridPowerDealPrefab);
                }
            }

            // Readjust the widget positions
            Grid.Reposition();
        }

        /// <summary>
        /// Spawns a pooled card under this grid, copies the template's scale, activates the card
        /// and binds it to the power-up. It sets both Grid, which a removed card repositions, and
        /// grid.
        /// </summary>
        private GameObject InstantiatePowerUp<T, U>(U powerUp, GameObject prefab) where T : ShopPowerBase where U : PowerUpBase
        {
            GameObject instance = GameObjectPool.Instantiate(prefab, cachedTransform);

            instance.transform.localScale = prefab.transform.localScale;

            NGUITools.SetActive(instance, true);

            T shopPowerUp = instance.GetComponent<T>();
            shopPowerUp.UpdateValues(powerUp);

            shopPowerUp.Grid = this;
            shopPowerUp.grid = this;

            return instance;
        }

        internal void Buy(PowerUpBase powerUp)
        {
            if (powerUp is PowerUpItem)
            {
                // Buying a single item enables it at once, shows confetti on its card and tells
                // the cards through OnBought.
                PowerUpManager.Instance.EnablePowerUp(powerUp.Id, true);
                ShopPowerItem shopPowerUp = GetItem(powerUp.Id);
                shopPowerUp.ShowConfetti();
                this.BroadcastMessage("OnBought", powerUp, SendMessageOptions.DontRequireReceiver);
            }
            else if (powerUp is PowerUpDeal)
            {
                PowerUpDeal powerUpDeal = powerUp as PowerUpDeal;

                if (powerUpDeal != null)
                {
                    // Each contained power goes through the single-item path, so it is enabled,
                    // shows confetti and is broadcast. The deal itself is broadcast after all of
                    // them, and its own card removes itself.
                    for (int i = 0; i < powerUpDeal.Powers.Count; i++)
                    {
                        PowerUpItem powerUpItem = powerUpDeal.Powers[i];
                        Buy(powerUpItem);
                    }

                    this.BroadcastMessage("OnBought", powerUp, SendMessageOptions.DontRequireReceiver);
                }
            }
        }

        public ShopPowerItem GetItem(PowerUpType type)
        {
            // GetComponentsInChildren skips inactive cards here; the first card whose power-up has
            // the given id is returned, or null when none matches.
            var items = GetComponentsInChildren<ShopPowerItem>();

            for (int i = 0, c = items.Length; i < c; ++i)
            {
                ShopPowerItem item = items[i];
                if (item.PowerUp != null && item.PowerUp.Id == type)
                {
                    return item;
                }
            }

            return null;
        }
    }
}
