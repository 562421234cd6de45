/*
 * Hands out the Android implementations of the SDK, interstitial and banner clients; there is no
 * platform check, so every caller gets the Android versions.
 */
using SDK.Android;
using SDK.Common;
namespace SDK
{
    internal class SDKClientFactory
    {
        internal static SDKClient GetISDKClient(ISDKListener listener)
        {
            return new AndroidSDKClient(listener);
        }

        internal static IntertitialAdClient GetIAdClient(IAdListener listener)
        {
            return new AndroidInterstitialAdClient(listener);
        }

        internal static BannerAdClient GetIAdBannerClient()
        {
            return new AndroidBannerAdClient();
        }
    }
}
