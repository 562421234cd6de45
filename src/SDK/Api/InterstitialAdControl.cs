/*
 * Wraps an interstitial ad client from SDKClientFactory and registers itself as that client's
 * listener. Listener setup and load-and-show requests go straight to the client. The client's
 * loaded, error and dismissed callbacks only write to the log.
 */
using SDK.Common;
using UnityEngine;
namespace SDK.Api
{
    /// <summary>
    /// Interstitial ads through the platform client; the native callbacks are only logged.
    /// </summary>
    public class InterstitialAdControl : IAdListener
    {
        private IntertitialAdClient client;

        public InterstitialAdControl()
        {
            // The client keeps this object as its listener and calls back through the explicit
            // IAdListener methods below.
            client = SDKClientFactory.GetIAdClient(this);
        }

        public void setAdListener()
        {
            client.setAdListener();
        }

        public void loadAndShowAds(string param)
        {
            client.loadAndShowAds(param);
        }

        void IAdListener.onLoaded(string param)
        {
            Debug.Log("Ad loaded: " + param);
        }

        void IAdListener.onError(string param, string error)
        {
            Debug.Log("Ad error: " + param + " " + error);
        }

        void IAdListener.onDismissed(string param)
        {
            Debug.Log("Ad dismissed: " + param);
        }
    }
}
