/*
 * Returns a new Android Appodeal client on each call, whatever the platform.
 */
using AppodealAds.Unity.Android;
using AppodealAds.Unity.Common;
using UnityEngine;

namespace AppodealAds.Unity
{
    class AppodealAdsClientFactory
    {
        internal static IAppodealAdsClient GetAppodealAdsClient()
        {
            return new AndroidAppodealClient();
        }
    }
}
