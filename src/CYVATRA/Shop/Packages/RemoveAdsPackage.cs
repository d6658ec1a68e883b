/*
 * A package that turns off all ads when bought. It is for sale only while ads are still on and the
 * remove-ads setting is enabled.
 */
namespace CYVATRA.Shop.Packages
{
    /// <summary>
    /// Ad package.
    /// </summary>
    public sealed class RemoveAdsPackage : BasicPackage
    {
        public override bool CanBePurchased
        {
            get
            {
                return base.CanBePurchased && !AdsManager.AllAdsDisabled && CYVATRA.GameLogic.GameSettings.EnableRemoveAds;
            }
        }

        public override void Buy(bool restored)
    	{
    		base.Buy(restored);

            // Runs after base.Buy, so the package is already marked owned.
            AdsManager.AllAdsDisabled = true;
    	}

    	#region implemented abstract members of BasicPackage

    	public override void UnlockByPackage(bool restored)
    	{
            Buy(restored);
    	}

    	#endregion
    }
}
