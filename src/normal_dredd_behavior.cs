/*
 * next_pos uses the assigned balcony dredd or falls back to the static instance, advances it and
 * kills the parent enemy; if neither is found it only logs a warning.
 */
using UnityEngine;

[RequireComponent(typeof(enemy_model_behavior))]
public class normal_dredd_behavior : MonoBehaviour {
	
	public balcony_dredd_behavior balcony_dredd;
	
	private enemy_behavior _parent;
	
	void Start() {
		_parent = transform.parent.GetComponent<enemy_behavior>();
	}
	
	void next_pos() {
		if (!balcony_dredd) balcony_dredd = balcony_dredd_behavior.instance;
		if (!balcony_dredd) {
			Debug.LogWarning("can't find balcony dredd!!");
			return;
		}
		balcony_dredd.next_pos();
		_parent.die();
	}
}
