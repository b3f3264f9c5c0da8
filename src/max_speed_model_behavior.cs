/*
 * Running form model for rush mode. It sets animation layers, attaches a shield instance at its
 * own origin, and tells the rush_max_behavior on its parent transform when the transform animation
 * has completed. Sounds go through sfx_jukebox, and each relay is skipped when its target is
 * missing.
 */
using UnityEngine;

[AddComponentMenu("Max Steel/Model/max_speed_model_behavior")]
public class max_speed_model_behavior : animated_model_behavior {
	public max_shield_behavior shield_prefab;
	[HideInInspector] public sfx_jukebox_behavior sfx_jukebox;
	public bool active { 
		get { return gameObject.active; }
		set { 
			gameObject.SetActiveRecursively(value);
		}
	}
	
	private rush_max_behavior parent;
	void Start() {
		set_animation_properties("run",0);
		set_animation_properties("run_fast",0);
		set_animation_properties("slide",0);
		set_animation_properties("run_fast_left",1);
		set_animation_properties("run_fast_right",1);
		set_animation_properties("tumble",1,1.5f);
		set_animation_properties("collapse",1);
		set_animation_properties("crash",1);
		set_animation_properties("rush_jump",1);
		set_animation_properties("trans_enter",2);
		set_animation_properties("trans_exit",2);
		
		// The parent stays null when this model has no parent transform or that parent lacks
		// rush_max_behavior; set_transform_complete then does nothing.
		if(transform.parent) parent = transform.parent.GetComponent<rush_max_behavior>();
		
		//initialize shield
		if(shield_prefab) {
			// The shield copy keeps the prefab's name and is parented here with zero local offset
			// and unit scale.
			max_shield_behavior shield = Instantiate(shield_prefab) as max_shield_behavior;
			shield.name = shield_prefab.name;
			shield.transform.parent = transform;
			shield.transform.localPosition = Vector3.zero;
			shield.transform.localScale = Vector3.one;
		} else {
			Debug.LogWarning("no shield prefab on: " + globals.full_path(transform));
		}
	}
	// called from maxspeed.dae
	private void set_transform_complete() { 
		if(parent) parent.transform_complete = true;
	}
	
	private void play_sfx(string n) { if(sfx_jukebox) sfx_jukebox.play_by_name(n); }
	private void play_sfx_from_set(string n) { if(sfx_jukebox) sfx_jukebox.play_from_set(n); }
}
