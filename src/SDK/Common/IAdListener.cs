/*
 * Ad callbacks for load, error and dismiss, each carrying a string parameter.
 */
namespace SDK.Common
{
	internal interface IAdListener {
		void onLoaded (string param);
		void onError (string param,string error);
		void onDismissed (string param);
	}
}
