/*
 * Endless background tiling: each tile picks its sprite from the level index and, once the camera
 * comes within 6 units, spawns exactly one copy 7.3 units to its right, which repeats this.
 */
using UnityEngine;

public class bgControl : MonoBehaviour {

	bool isCreate;
	public GameObject bg;
	public SpriteRenderer _render;
	public Sprite[] _img;
	void Start () {
		isCreate = false;
		// Integer division pairs levels: levels 0 and 1 use sprite 0, levels 2 and 3 use sprite 1.
		_render.sprite = _img[Application.loadedLevel/2];
	}
	
	// Update is called once per frame
	void Update () {
		// The single & still acts as a logical and on bools, only without short-circuiting.
		if (transform.position.x <= Camera.main.transform.position.x + 6 & isCreate == false) {
			isCreate = true;
						Instantiate (bg, transform.position + new Vector3 (7.3f, 0, 0), Quaternion.identity);
				
				}
	}
}
