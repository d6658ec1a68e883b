/*
 * Fills a shop pack tile from an OutfitPack. When either the package image or the tile image is
 * missing, it shows up to uiCostumes.Count costume previews, each optionally mirrored; otherwise
 * it hides every preview slot. It then writes the air-time and speed bonus labels and the optional
 * description, hiding all three for exclusive packs. OnLocalize rebuilds the whole tile, so
 * localized text is fetched again.
 */
using System.Collections.Generic;
using elbeRo.AssetVerifier.Attributes;
using elbeRo.EventSystems;
using elbeRo.Localization;
using elbeRo.Legacy.NGUIExtensions.Extension;
using elbeRo.UI.Utility;
using elbeRo.UI.Window;
using CYVATRA.Events.UI;
using CYVATRA.Game.Costumes;
using CYVATRA.Shop;
using CYVATRA.Shop.Packages;
using UnityEngine;

namespace CYVATRA.UI.Shop 
{
    [AddComponentMenu("CYVATRA/UI/Shop Pack Item")]
    public class UIShopPackItem : AbstractPackageItem {
        [VerifyNotNull]
        [SerializeField]
        private UILabel discountPrice;
        [SerializeField]
        [VerifyNotNull]
        private UILabel descriptionLabel;
        [VerifyNotNull]
        [SerializeField]
        protected UILabel airtime;
        [VerifyNotNull]
        [SerializeField]
        private UILabel speed;
        [VerifyContiguous]
        [VerifyNotEmpty]
        [SerializeField]
        private List<UISprite> uiCostumes;
        [SerializeField]
        [VerifyNotNull]
        private GameObject strikeThrough;

        /// <summary>
        /// Holds the list last passed to SetCostumes; it is only written in this class.
        /// </summary>
        private List<CostumeItem> costumes;

        // ************************************************************
        // Public Methods
        // ************************************************************
        
        public override void UpdatePackageData(BasicPackage package) {
            base.UpdatePackageData(package);

            // The package must be an OutfitPack; otherwise the as-cast yields null and the next
            // member access throws.
            OutfitPack outfitPack = package as OutfitPack;

            // The costume previews are used only when the package or the tile lacks an image; with
            // both present, every preview slot is hidden.
            if (package.Image == null || this.image == null) {
                this.SetCostumes(outfitPack.GetCostumesFromUnlockables(), outfitPack.FlipHorizontally);
            } else {
                for (int i = 0; i < uiCostumes.Count; i++) {
                    NGUITools.SetActive(this.uiCostumes[i].gameObject, false);
                }
            }

            // The fraction becomes a whole percent: an AirTime of 0.25 becomes 25. The final
            // character of the localized name is removed before it is used.
            int improvement = Mathf.RoundToInt(outfitPack.AirTime * 100);
            string improvementLabel = Localizer.Get("Airtime");
            improvementLabel = improvementLabel.Remove(improvementLabel.Length - 1);
            // [-] is NGUI markup that ends a colour span opened in the text.
            this.airtime.text = $"{improvement}%[-] {improvementLabel }";
            this.airtime.color = Color.yellow;
            
            improvement = Mathf.RoundToInt(outfitPack.Speed * 100);
            improvementLabel = Localizer.Get("Speed");
            improvementLabel = improvementLabel.Remove(improvementLabel.Length - 1);
            this.speed.text = $"{improvement}%[-] {improvementLabel}";
            this.speed.color = Color.yellow;

            // Exclusive packs hide both stat labels, and the description as well.
            NGUITools.SetActive(this.airtime.gameObject, !outfitPack.IsExclusivePack);
            NGUITools.SetActive(this.speed.gameObject, !outfitPack.IsExclusivePack);
            
            NGUITools.SetActive(this.descriptionLabel.gameObject, !string.IsNullOrEmpty(package.AdditionalDescription) && !outfitPack.IsExclusivePack);
            this.descriptionLabel.text = package.AdditionalDescription;
        }

        // ************************************************************
        // Non Public Methods
        // ************************************************************

        private void SetCostumes(List<CostumeItem> costumes, List<bool> flip) {
            this.costumes = costumes;
            for (int i = 0; i < this.uiCostumes.Count; i++) {

                if ((i < costumes.Count) && this.uiCostumes[i] && (costumes[i].PreviewImage != null)) {
                    NGUITools.SetActive(this.uiCostumes[i].gameObject, true);
                    this.uiCostumes[i].ApplySerializedSprite(costumes[i].PreviewImage);

                    // The flip list may be shorter than the costume list; a missing entry means no
                    // flip.
                    if ((i < flip.Count) && flip[i]) {
                        this.uiCostumes[i].flip = UIBasicSprite.Flip.Horizontally;
                    } else {
                        this.uiCostumes[i].flip = UIBasicSprite.Flip.Nothing;
                    }
                } else if (this.uiCostumes[i]) {
                    // A slot this pack doesn't fill must not keep the last pack's costume.
                    NGUITools.SetActive(this.uiCostumes[i].gameObject, false);
                }
            }
        }
        /// <summary>
        /// Rebuilds the tile from the current Package so that every localized label is fetched
        /// again.
        /// </summary>
        protected virtual void OnLocalize() {
            this.UpdatePackageData(this.Package);
        }
    }
}
