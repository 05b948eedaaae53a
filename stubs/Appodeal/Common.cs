// Stand-in for the Appodeal ad SDK's common interfaces (AppodealAds.Unity.Common), not the real SDK.
namespace AppodealAds.Unity.Common
{
    public interface IBannerAdListener
    {
        void onBannerLoaded(bool precache);
        void onBannerFailedToLoad();
        void onBannerShown();
        void onBannerClicked();
    }

    public interface IInterstitialAdListener
    {
        void onInterstitialLoaded(bool isPrecache);
        void onInterstitialFailedToLoad();
        void onInterstitialShown();
        void onInterstitialClosed();
        void onInterstitialClicked();
    }

    public interface IAppodealAdsClient
    {
        void initialize(string appKey, int adTypes);
        void disableNetwork(string network);
        void disableLocationPermissionCheck();
        void setBannerCallbacks(IBannerAdListener listener);
        void setInterstitialCallbacks(IInterstitialAdListener listener);
        void showBannerView(int yAxis, int xGravity, string placement);
        void hideBannerView();
        void show(int adTypes);
        void cache(int adTypes);
        bool isLoaded(int adTypes);
    }
}
