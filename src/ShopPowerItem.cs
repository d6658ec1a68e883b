/*
 * Single power-up card that, once bought, stays in the grid showing an enabled background and an
 * on/off toggler, and that can spawn a confetti effect. Its buy button works differently inside
 * the "ShopPowerBuy" menu. There it routes the player to the Powers category of the shop, first
 * leaving a running level for the MainMenu scene if needed. The purchase starts only after that
 * shop has opened.
 */
using UnityEngine;
using CYVATRA.Pooling;
using CYVATRA.Legacy;
using CYVATRA.PowerUp;
using elbeRo.Legacy.NGUIExtensions.Extension;
using CYVATRA.Platform.IAP;
using CYVATRA.UI.Shop;
using elbeRo.Pooling;
using elbeRo.Utilities;
using elbeRo.UI.Window;
using elbeRo.StateMachine;
using CYVATRA.Show;
using UnityEngine.SceneManagement;

[AddComponentMenu("CYVATRA/UI/Shop Power Item")]
public class ShopPowerItem : ShopPowerBase
{
    [SerializeField]
    private GameObject toggler;

    [SerializeField]
    private GameObject togglerActive;

    [SerializeField]
    private GameObject togglerInactive;

    [SerializeField]
    private UISprite backgroundEnabled;

    [SerializeField]
    private GameObject confettiEffect;

    protected override void Awake()
    {
        base.Awake();

        if (this.toggler)
        {
            UIEventListener.Get(this.toggler).onClick = HandleTogglerClickEvent;
        }
    }

    /// <summary>
    /// Flips the manager's enabled state and swaps the two toggler visuals to match, the same
    /// pairing UpdateLabels uses.
    /// </summary>
    public void HandleTogglerClickEvent(GameObject toggler)
    {
        bool current = PowerUpManager.Instance.PowerUpEnabled(PowerUp.Id);

        PowerUpManager.Instance.EnablePowerUp(PowerUp.Id, !current);

        togglerActive.SetActive(!current);
        togglerInactive.SetActive(current);
    }

    public override void UpdateLabels()
    {
        base.UpdateLabels();

        // The toggler visuals are read back from the manager on every label update, so they follow
        // changes made elsewhere.
        if (toggler != null)
        {
            bool current = PowerUpManager.Instance.PowerUpEnabled(PowerUp.Id);

            togglerActive.SetActive(current);
            togglerInactive.SetActive(!current);
        }
    }

    public void ShowConfetti()
    {
        if (confettiEffect)
        {
            // Spawned from the pool as a child of this card at its position.
            GameObjectPool.Instantiate(confettiEffect, cachedTransform, cachedTransform.position);
        }
    }

    protected override void Initialize()
    {
        base.Initialize();

        // This is the reverse of the base card's disabled background and buy button: a bought item
        // shows its enabled background and toggler, and an unbought one hides them.
        if (backgroundEnabled != null)
        {
            NGUITools.SetActive(backgroundEnabled.gameObject, bought);
        }

        if (toggler != null)
        {
            NGUITools.SetActive(toggler, bought);
        }
    }

    /// <summary>
    /// Replaces the base behaviour, so the matching card is re-initialised into its bought state
    /// instead of being destroyed. The base no-ads label refresh does not run.
    /// </summary>
    protected override void OnBought(PowerUpBase powerUp)
    {
        if (powerUp == PowerUp)
        {
            Initialize();
        }
    }

    protected override void HandleBuyButtonClickEvent(GameObject go)
    {
        // Inside the ShopPowerBuy menu the purchase waits until the Powers shop category is open;
        // in any other menu it starts at once.
        if (MenuManager.Instance.CurrentMenu.name == "ShopPowerBuy")
        {
            // Are we in game?
            if (SceneManager.GetActiveScene().name != "MainMenu")
            {
                // Stop the current dolphin show
                if(ShowRuntimeManager.CurrentShowRuntime)
                {
                    // Outside MainMenu, any running show is cancelled and the loading screen is
                    // opened. Its completion callback closes the previous menu and loads MainMenu,
                    // and once that scene is loaded the Powers category is opened.
                    ShowRuntimeManager.CurrentShowRuntime.CancelShow();
                }
                
                // Remember the current menu
                Menu lastMenu = MenuManager.Instance.CurrentMenu;

                // Activate the loading screen so we can do some background logic
                MenuManager.Instance.ActivateMenu("LoadingScreen", () => {
                    // Deactivate the game menu
                    MenuManager.Instance.DeactivateMenuImmediately(lastMenu);

                    // Remember the LoadingScreen
                    lastMenu = MenuManager.Instance.CurrentMenu;

                    // Load the mainmenu
                    elbeRo.Utilities.SceneUtility.LoadScene("MainMenu",
                        (string sceneName) => {
                            // Open the powers shop
                            AbstractShopMenu.ActivateMenuWithCategory(ShopCategoryType.Powers, OnActivateShopComplete);
                        });
                }, MenuDeactivationType.None);
            }
            else
            {
                AbstractShopMenu.ActivateMenuWithCategory(ShopCategoryType.Powers, OnActivateShopComplete);
            }
        }
        else
        {
            IAPManager.Instance.PurchaseItemParentalGate(PowerUp.IapItem.Sku);
        }
    }

    private void OnActivateShopComplete()
    {
        // Runs as the completion callback of opening the Powers category, so the parental-gated
        // purchase starts only once that shop is up.
        IAPManager.Instance.PurchaseItemParentalGate(PowerUp.IapItem.Sku);
    }
}
