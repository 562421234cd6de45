/*
 * init turns the body dynamic with the given velocity, then after delaytime spawns lua at its
 * position and destroys itself.
 */
using UnityEngine;

public class chaiControl : MonoBehaviour {

	public Rigidbody2D _rig;
	public float delaytime;
	public GameObject lua;
	public void init(Vector3 force)
	{
		_rig.bodyType = RigidbodyType2D.Dynamic;
		_rig.velocity = force;	
		Invoke ("explode", delaytime);
	}
	
	void explode()
	{
		Instantiate (lua, transform.position, Quaternion.identity);
				Destroy (gameObject);
	}
}
