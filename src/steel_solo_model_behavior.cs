/*
 * Forwards hit_enemy to the solo_steel_behavior on its parent transform, doing nothing when that
 * component is absent.
 */
using UnityEngine;

[AddComponentMenu("Max Steel/Model/steel_solo_model_behavior")]
public class steel_solo_model_behavior : animated_model_behavior {
	
	private solo_steel_behavior parent;
	
	void Start () {
		parent = transform.parent.GetComponent<solo_steel_behavior>();
	}
	
	private void hit_enemy() {
		if(parent) parent.hit_enemy();
	}
	
}
