/*
 * SDK callbacks: completion with an integer and string, or an error.
 */
namespace SDK.Common
{
	internal interface ISDKListener
	{
		void onFinish (int intfinish, string str);
		void onError (string str);
	}
}
