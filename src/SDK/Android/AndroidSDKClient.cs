/*
 * Connects C# to the Java SDK and ad classes through static JNI calls, passing the current Unity
 * activity where the Java method takes one. It starts the SDK with a callback proxy, handles exit
 * ads and back presses, and sets default ad placements.
 */
using SDK.Common;
using UnityEngine;
namespace SDK.Android
{
    internal class AndroidSDKClient : SDKClient
    {
        private AndroidJavaObject activity;
        private AndroidJavaClass sdk;
        private AndroidJavaClass ads;

        private ISDKListener listener;
        public AndroidSDKClient(ISDKListener listener)
        {
            this.listener = listener;
            AndroidJavaClass unityPlayer = new AndroidJavaClass(Utils.UnityActivityClassName);
            activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            sdk = new AndroidJavaClass(Utils.SDKClassName);
            ads = new AndroidJavaClass(Utils.AdsClassName);
        }

        public void startSDK()
        {
            // The ISDKListener is wrapped in an SDKListener proxy so the Java side can report
            // finish or errors back.
            sdk.CallStatic("a", new object[] { activity, 3, new SDKListener(listener) });
        }

        public void exitApp()
        {
            ads.CallStatic("onBackPress", new object[] { activity });
        }

        public void showTest(string str)
        {
        }

        public void showExitAds()
        {
            ads.CallStatic("showExitAds", activity);
        }

        public void loadExitAds()
        {
            ads.CallStatic("loadExitAds", activity);
        }

        public bool isExitAdLoaded()
        {
            // Returns the Java method's answer synchronously.
            return ads.CallStatic<bool>("isExitAdLoaded");
        }

        public void setDefaultAds(string param, string type, string idads, int first, int next, int freAds, int freBottomAds, int back, int color)
        {
            ads.CallStatic("setDefaultAds", new object[] { activity, param, type, idads, first, next, freAds, freBottomAds, back, color});
        }

        public void setDefaultAdsAllParam(string type, string idads, int first, int next, int freAds, int freBottomAds, int back, int color)
        {
            // Both setters call the same Java method name; this one sends nine arguments without
            // the placement string, so the matching Java overload is chosen by the argument list.
            ads.CallStatic("setDefaultAds", new object[] { activity, type, idads, first, next, freAds, freBottomAds, back, color});
        }
    }
}
