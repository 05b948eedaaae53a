// Stand-in for the Appodeal ad SDK's Android client (AppodealAds.Unity.Android), not the real SDK.
// Ads are "ready" by type bits (3 interstitial, 128 rewarded video); the player closes an interstitial at once.
using System.Collections.Generic;
using AppodealAds.Unity.Common;
using UnityEngine;

namespace AppodealAds.Unity.Android
{
    public class AndroidAppodealClient : IAppodealAdsClient
    {
        public int ready { get; private set; }
        public bool bannerVisible { get; private set; }
        public bool locationCheckDisabled { get; private set; }
        public readonly List<string> disabledNetworks = new List<string>();

        private IBannerAdListener bannerListener;
        private IInterstitialAdListener interstitialListener;

        public void initialize(string appKey, int adTypes)
        {
            Debug.Log("Appodeal: initialize " + adTypes);
            // Marks the requested types ready at once; the real SDK only starts loading here, and
            // isLoaded turns true later.
            ready |= adTypes;
        }

        public void disableNetwork(string network)
        {
            Debug.Log("Appodeal: disableNetwork " + network);
            disabledNetworks.Add(network);
        }

        public void disableLocationPermissionCheck()
        {
            Debug.Log("Appodeal: disableLocationPermissionCheck");
            locationCheckDisabled = true;
        }

        public void setBannerCallbacks(IBannerAdListener listener)
        {
            Debug.Log("Appodeal: setBannerCallbacks");
            bannerListener = listener;
        }

        public void setInterstitialCallbacks(IInterstitialAdListener listener)
        {
            Debug.Log("Appodeal: setInterstitialCallbacks");
            interstitialListener = listener;
        }

        public void showBannerView(int yAxis, int xGravity, string placement)
        {
            Debug.Log("Appodeal: showBannerView");
            bannerVisible = true;
            if (bannerListener != null)
            {
                bannerListener.onBannerShown();
            }
        }

        public void hideBannerView()
        {
            Debug.Log("Appodeal: hideBannerView");
            bannerVisible = false;
        }

        public bool isLoaded(int adTypes)
        {
            bool loaded = (ready & adTypes) == adTypes;
            Debug.Log("Appodeal: isLoaded " + adTypes + " " + loaded);
            return loaded;
        }

        public void show(int adTypes)
        {
            if ((ready & adTypes) != adTypes)
            {
                Debug.Log("Appodeal: show " + adTypes + " not loaded");
                return;
            }
            Debug.Log("Appodeal: show " + adTypes);
            if (adTypes == 3 && interstitialListener != null)
            {
                interstitialListener.onInterstitialShown();
                interstitialListener.onInterstitialClosed();
            }
        }

        public void cache(int adTypes)
        {
            Debug.Log("Appodeal: cache " + adTypes);
            // Like initialize, caching makes the types ready immediately rather than loading them
            // in the background.
            ready |= adTypes;
        }
    }
}
