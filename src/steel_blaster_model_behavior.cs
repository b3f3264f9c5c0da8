/*
 * Blaster model that puts its steel_blast clip on layer 1; hide deactivates its whole hierarchy.
 */
using UnityEngine;

[AddComponentMenu("Max Steel/Model/steel_blaster_model_behavior")]
public class steel_blaster_model_behavior : animated_model_behavior {
	
	public bool active { set { gameObject.SetActiveRecursively(value); } }
	
	void Start () {
		animation["steel_blast"].layer = 1;
	}
	void hide() {
		active = false;
	}
	
}
