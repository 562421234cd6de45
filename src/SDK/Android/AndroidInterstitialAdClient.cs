/*
 * Wraps the Java ad class for full-screen ads, passing the current Unity activity and a placement
 * string with each call. Callbacks reach the IAdListener given at construction only after
 * setAdListener registers it.
 */
using SDK.Common;
using UnityEngine;
namespace SDK.Android
{
    internal class AndroidInterstitialAdClient : IntertitialAdClient
    {
        private AndroidJavaObject activity;
        private AndroidJavaClass ads;
        private AndroidJavaClass adSetting;
        private IAdListener listener;
        public AndroidInterstitialAdClient(IAdListener listener)
        {
            this.listener = listener;
            AndroidJavaClass unityPlayer = new AndroidJavaClass(Utils.UnityActivityClassName);
            activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            ads = new AndroidJavaClass(Utils.AdsClassName);
            adSetting = new AndroidJavaClass(Utils.AdSettingClassName);
        }
        public void setAdListener()
        {
            // Each call wraps the listener in a new AdListener proxy and hands it to the Java
            // side.
            ads.CallStatic("setAdListener", new AdListener(listener));
        }


        public void loadAds(string param)
        {
            ads.CallStatic("loadAds", new object[] { param, activity });

        }

        public void loadAndShowAds(string param)
        {
            ads.CallStatic("loadAndShowAds", new object[] { param, activity });

        }

        public void showAds(string param)
        {
            ads.CallStatic("showAds", new object[] { param, activity });

        }

        public void showTest(string str)
        {
            // Here the activity comes first, while the load and show calls pass it after the
            // placement string.
            ads.CallStatic("showTest", new object[] { activity, str });
        }

        public void addDeviceTest(string str)
        {
            // Test devices go to the Facebook Audience Network AdSettings class, not the ad class.
            adSetting.CallStatic("addTestDevice", new object[] { str });

        }
    }
}
