/*
 * Banner ad contract: show at an integer position, or hide.
 */
namespace SDK.Common
{
	internal interface BannerAdClient {
		void showBanner (int position);
		void hideBanner ();
	}
}
