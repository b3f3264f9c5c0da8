/*
 * Each frame, moves the object to a random XY offset within magnitude of center.
 */
using UnityEngine;

public class comic_shake_behavior : MonoBehaviour {
	public Vector3 center;
	public float magnitude = 10;
	
	private void Update () {
		gameObject.transform.localPosition = center + (Vector3)(Random.insideUnitCircle * magnitude);
	}
}
