/*
 * Receives the SDK's finish and error callbacks from the Java interface named by
 * Utils.SDKListenerClassName and forwards them unchanged to the C# ISDKListener.
 */
using SDK.Common;
using UnityEngine;
namespace SDK.Android
{
    internal class SDKListener : AndroidJavaProxy
    {
        private ISDKListener listener;
        internal SDKListener(ISDKListener listener) : base(Utils.SDKListenerClassName)
        {
            this.listener = listener;
        }

        void onFinish(int intfinish, string str)
        {
            listener.onFinish(intfinish, str);
        }

        void onError(string str)
        {
            listener.onError(str);
        }
    }
}
