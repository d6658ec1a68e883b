/*
 * Where a rewarded video is shown; daily limits count per location.
 */
namespace CYVATRA.Ads
{
    public enum AdLocation
    {
        None,
        General,
        Shop,
        FreeSkillUpgrade,
        UpgradeMenu
    }
}
