/*
 * Character-select button: index 0 is always unlocked, others only when PlayerPrefs "unlock" plus
 * the index equals 1. Start shows nam2 when unlocked and nam1 when locked. A click always records
 * the index in MenuControl.indexnv, then loads scene "a" if unlocked or shows videoBt if locked.
 */
using UnityEngine;

public class slnvBtControl : MonoBehaviour {

	public UISprite _spr;
	public string nam1;
	public string nam2;
	public int indexnv;
	public GameObject videoBt;


	// Use this for initialization
	void Start () {
		if (indexnv > 0) {
						if(PlayerPrefs.GetInt("unlock"+indexnv) == 1)
			{_spr.spriteName = nam2;}
						else{
								_spr.spriteName = nam1;
								}
						} else {
			_spr.spriteName = nam2;
				}
	}


	public void clickMe()
	{
		if (indexnv > 0) {
						if (PlayerPrefs.GetInt ("unlock" + indexnv) == 1) {
				
								MenuControl.indexnv = indexnv;
								Application.LoadLevel ("a");
		
				
		} else {
				
				// The index is recorded even when locked, before videoBt is shown.
				MenuControl.indexnv = indexnv;
				videoBt.SetActive(true);
			}
		} else {
			MenuControl.indexnv = indexnv;
			Application.LoadLevel("a");
				}
	}
}
