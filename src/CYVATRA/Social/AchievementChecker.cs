/*
 * Reports the shopping achievement once the player owns a bought costume.
 */
using CYVATRA.Shop;
using elbeRo.Platform;

namespace CYVATRA.Social
{
    public static class AchievementChecker
    {
        public const string ShopperAchievementKey = "Achievement.Shopper";

        public static void CheckAndReportShoppingAchievements()
        {
            if (CostumeManager.NumBoughtCostumes > 0)
                PlayerPrefsManager.SetBool(ShopperAchievementKey, true);
        }
    }
}
