// Stand-in for the Appodeal ad SDK's static API (AppodealAds.Unity.Api), not the real SDK.
// Every call goes to the client the game's own factory returns, taken once.
using AppodealAds.Unity.Common;

namespace AppodealAds.Unity.Api
{
    public static class Appodeal
    {
        private static IAppodealAdsClient client;

        private static IAppodealAdsClient Client
        {
            get
            {
                if (client == null)
                {
                    client = AppodealAdsClientFactory.GetAppodealAdsClient();
                }
                return client;
            }
        }

        public static void initialize(string appKey, int adTypes) { Client.initialize(appKey, adTypes); }
        public static void disableNetwork(string network) { Client.disableNetwork(network); }
        public static void disableLocationPermissionCheck() { Client.disableLocationPermissionCheck(); }
        public static void setBannerCallbacks(IBannerAdListener listener) { Client.setBannerCallbacks(listener); }
        public static void setInterstitialCallbacks(IInterstitialAdListener listener) { Client.setInterstitialCallbacks(listener); }
        public static void showBannerView(int yAxis, int xGravity, string placement) { Client.showBannerView(yAxis, xGravity, placement); }
        public static void hideBannerView() { Client.hideBannerView(); }
        public static void show(int adTypes) { Client.show(adTypes); }
        public static void cache(int adTypes) { Client.cache(adTypes); }
        public static bool isLoaded(int adTypes) { return Client.isLoaded(adTypes); }
    }
}
