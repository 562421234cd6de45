/*
 * Destroys its own object when destroygo is called; nothing here calls it.
 */
using UnityEngine;

public class destroyAnimation : MonoBehaviour {

	void destroygo()
	{Destroy (gameObject);}
}
