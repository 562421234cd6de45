/*
 * Interstitial contract: set a listener, then load, show or load-and-show by string, plus test
 * hooks.
 */
namespace SDK.Common
{
	internal interface IntertitialAdClient {
		void setAdListener ();
		void loadAds (string param);
		void loadAndShowAds (string param);
		void showAds (string param);
		void showTest (string str);
		void addDeviceTest (string str);
	}
}
