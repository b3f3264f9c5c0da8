/*
 * Rotates the object by speed degrees per second on each axis, optionally starting from a random
 * angle.
 */
using UnityEngine;

public class constant_spin_behavior : MonoBehaviour {
	public Vector3 speed;
	public bool ignoreTimescale = false;
	public bool randomStartRot = false;
	
	private float _previous_time;
	
	private void Start() {
		_previous_time = Time.realtimeSinceStartup;
		// Only axes that actually spin get a random start; Random.Range with int arguments gives
		// whole degrees from 0 to 359.
		float x = randomStartRot && speed.x != 0 ? Random.Range(0, 360) : transform.eulerAngles.x;
		float y = randomStartRot && speed.y != 0 ? Random.Range(0, 360) : transform.eulerAngles.y;
		float z = randomStartRot && speed.z != 0 ? Random.Range(0, 360) : transform.eulerAngles.z;
		transform.eulerAngles = new Vector3(x, y, z);
	}

	private void Update () {
		float delta_time;
		
		// Real time keeps the spin going while timeScale is zero.
		if(ignoreTimescale) {
			delta_time = Time.realtimeSinceStartup - _previous_time;
			_previous_time = Time.realtimeSinceStartup;
		}
		else {
			delta_time = Time.deltaTime;
		}
		
		gameObject.transform.Rotate(speed * delta_time);
	}
}
