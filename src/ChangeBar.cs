using UnityEngine;

/// <summary>
/// HP bar: the fill fraction, 1 full and 0 empty, scales the bar along x.
/// </summary>
public class ChangeBar : MonoBehaviour {

	public void changeBar(float value)
	{
		transform.localScale = new Vector3 (value, 1, 1);
	}
}
