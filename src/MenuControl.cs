using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Menu scene: indexnv is the chosen character and indexmap the map played. The video button
/// unlocks the chosen locked character once its rewarded video has finished, and starts the fight.
/// </summary>
public class MenuControl : MonoBehaviour {

	public static int indexnv;
	public static int indexmap;

	public void clickVideo()
	{
		if (Advertisement.IsReady ()) {
			Advertisement.Show ("rewardedVideo", new ShowOptions {
				resultCallback = res => {
					if (res == ShowResult.Finished) {
						PlayerPrefs.SetInt ("unlock" + indexnv, 1);
						Application.LoadLevel ("a");
					}
				}
			});
		}
	}
}
