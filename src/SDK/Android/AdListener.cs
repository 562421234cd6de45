/*
 * Bridges ad callbacks from the Java interface named by Utils.AdsListenerClassName to a C#
 * IAdListener; the Java side calls these methods by name, so names and parameters must match it.
 */
using SDK.Common;
using UnityEngine;
namespace SDK.Android
{
    internal class AdListener : AndroidJavaProxy
    {
        private IAdListener listener;

        internal AdListener(IAdListener listener) : base(Utils.AdsListenerClassName)
        {
            this.listener = listener;
        }

        void onLoaded(string param)
        {
            listener.onLoaded(param);
        }

        void onError(string param, string error)
        {
            listener.onError(param, error);
        }

        void onDismissed(string param)
        {
            listener.onDismissed(param);
        }
    }
}
