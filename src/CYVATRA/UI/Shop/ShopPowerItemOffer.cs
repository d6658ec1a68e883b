/*
 * Offer version of the power-up card: it shows the power-up's offer name, binds to a grid set in
 * the scene and has a back button that starts NextLevel.
 */
namespace CYVATRA.UI.Shop
{
    using elbeRo.Legacy.NGUIExtensions.Extension;
    using CYVATRA.Level;
    using CYVATRA.PowerUp;
    using UnityEngine;

    [AddComponentMenu("CYVATRA/UI/Shop Power Item Offer")]
    public sealed class ShopPowerItemOffer : ShopPowerItem
    {
        [SerializeField, elbeRo.AssetVerifier.Attributes.VerifyNotNull] private ShopPowersGrid shopGrid;

        [elbeRo.AssetVerifier.Attributes.VerifyNotNull] 
        [SerializeField]
        private GameObject backButton;

        public RegularLevelData NextLevel { get; set; }

        protected override void Awake()
        {
            base.Awake();

            if (shopGrid)
            {
                grid = shopGrid;
            }

            if (backButton)
            {
                UIEventListener.Get(backButton).onClick = HandleBackButtonClickEvent;
            }
        }

        public override void UpdateLabels()
        {
            base.UpdateLabels();

            PowerUpItem powerUp = this.PowerUp as PowerUpItem;
            if (powerUp != null)
            {
                // Only a PowerUpItem has an offer name; other power-ups keep the name the base
                // set.
                labelName.text = elbeRo.Localization.Localizer.Get(powerUp.OfferName);
            }
        }

        private void HandleBackButtonClickEvent(GameObject go)
        {
            if (NextLevel != null)
            {
                // The level is looked up by NextLevel's id as playable level data; with no
                // NextLevel set, the back button does nothing.
                Level.LevelManager.StartLevel(Level.LevelDatabase.GetLevel<CYVATRA.Level.PlayableLevelData>(NextLevel.LevelId));
            }
        }
    }
}
