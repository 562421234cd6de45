/*
 * Shows and hides banner ads through static calls on the Java ad class, passing the current Unity
 * activity.
 */
using SDK.Common;
using UnityEngine;
namespace SDK.Android
{
    internal class AndroidBannerAdClient : BannerAdClient
    { 
        private AndroidJavaObject activity;
        private AndroidJavaClass ads;

        public AndroidBannerAdClient()
        {
            AndroidJavaClass unityPlayer = new AndroidJavaClass(Utils.UnityActivityClassName);
            activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            ads = new AndroidJavaClass(Utils.AdsClassName);
        }

        /// <summary>
        /// Explicit interface implementation: these methods can only be called through a
        /// BannerAdClient reference.
        /// </summary>
        void BannerAdClient.showBanner(int position)
        {
            ads.CallStatic("showBanner", activity, position);
        }

        void BannerAdClient.hideBanner()
        {
            ads.CallStatic("hideBanner", activity);
        }
    }
}
