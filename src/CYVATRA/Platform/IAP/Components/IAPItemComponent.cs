/*
 * Parts of an IAP item: the package it unlocks, the promotion deal it offers and the unlockable
 * that deal targets, the power-up it sells, or the limited deal (a costume and a coin gift) it
 * sells. Each knows the item it belongs to.
 */
using CYVATRA.Game.Costumes;
using CYVATRA.PowerUp;
using CYVATRA.Shop.Packages;
using CYVATRA.Shop.Packages.Unlockables;

using UnityEngine;

namespace CYVATRA.Platform.IAP.Components
{
    public abstract class IAPItemComponent : ScriptableObject
    {
        public IAPItemSettings Item { get; internal set; }
    }

    public class PackageComponent : IAPItemComponent
    {
        [SerializeField]
        private BasicPackage package;

        public BasicPackage Package { get { return package; } }
    }

    public class PowerUpComponent : IAPItemComponent
    {
        [SerializeField]
        private PowerUpBase power;

        public PowerUpBase Power { get { return power; } }
    }

    public class LimitedDealComponent : IAPItemComponent
    {
        [SerializeField]
        private CostumeItem costume;
        [SerializeField]
        private int coinGift;
        [SerializeField]
        private int dealId;

        public CostumeItem Costume { get { return costume; } }
        public int CoinGift { get { return coinGift; } }
        public int DealId { get { return dealId; } }
    }

    public class PromotionDealComponent : IAPItemComponent
    {
        [SerializeField]
        private AbstractUnlockable targetUnlockable;
        [SerializeField]
        private string titleLoca;
        [SerializeField]
        private Texture image;
        [SerializeField]
        private Vector2 imageSize;
        [SerializeField]
        private float durationHours;

        public AbstractUnlockable TargetUnlockable { get { return targetUnlockable; } }
        public string TitleLoca { get { return titleLoca; } }
        public Texture Image { get { return image; } }
        public Vector2 ImageSize { get { return imageSize; } }
        public System.TimeSpan Duration { get { return System.TimeSpan.FromHours(durationHours); } }

        public IAPItemSettings DealItem { get { return Item; } }
    }
}
