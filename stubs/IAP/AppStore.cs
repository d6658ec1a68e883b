// Stand-in for the app store's in-app purchase service: only what the game's IAPManager calls.
// There is no store here: it knows no prices and answers every purchase unpaid. Only the tests
// may put a paid answer in place of the store's, by code that lies among the tests.
using System;

namespace CYVATRA.Platform.IAP
{
    public static class AppStore
    {
        /// <summary>The store's answer to a purchase of the given SKU: unpaid.</summary>
        public static Func<string, bool> Checkout = sku => false;

        public static bool IsConnected => false;

        public static bool TryGetPrice(string sku, out string price)
        {
            price = string.Empty;
            return false;
        }

        public static void Purchase(string sku, Action<bool> onFinished)
        {
            onFinished(Checkout(sku));
        }
    }
}
