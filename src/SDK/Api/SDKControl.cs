/*
 * Forwards ad settings, the SDK start and exit-ad loading to a client from SDKClientFactory, and
 * registers itself as that client's listener. The client's finish callback becomes the public
 * onFinish event, with empty arguments. Its code and text are dropped. Errors are only logged.
 */
using System;
using SDK.Common;
using UnityEngine;
namespace SDK.Api
{
    /// <summary>
    /// Face of the native SDK: calls go to the platform client, and the SDK's finish callback is
    /// raised as the onFinish event.
    /// </summary>
    public class SDKControl : ISDKListener
    {
        private SDKClient client;

        public event EventHandler onFinish;

        public SDKControl()
        {
            client = SDKClientFactory.GetISDKClient(this);
        }

        public void setDefaultAdsAllParam(string type, string idads, int first, int next, int freAds, int freBottomAds, int back, int color)
        {
            client.setDefaultAdsAllParam(type, idads, first, next, freAds, freBottomAds, back, color);
        }

        public void setDefaultAds(string param, string type, string idads, int first, int next, int freAds, int freBottomAds, int back, int color)
        {
            client.setDefaultAds(param, type, idads, first, next, freAds, freBottomAds, back, color);
        }

        public void startSDK()
        {
            client.startSDK();
        }

        public void loadExitAds()
        {
            client.loadExitAds();
        }

        void ISDKListener.onFinish(int intfinish, string str)
        {
            // With no subscriber, the finish is dropped; a handler added after the callback has
            // fired never sees it.
            if (onFinish != null)
            {
                onFinish(this, EventArgs.Empty);
            }
        }

        void ISDKListener.onError(string str)
        {
            Debug.Log("SDK error: " + str);
        }
    }
}
