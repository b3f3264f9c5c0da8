/*
 * Flight form model that reports to the rush_max_behavior on its parent transform. It plays the
 * transform-enter clip together with the parent's transform effect, marks the transform complete,
 * and routes sounds to the parent's jukebox. Each relay is skipped when no parent was found in
 * Start.
 */
using UnityEngine;

[AddComponentMenu("Max Steel/Model/max_flight_model_behavior")]
public class max_flight_model_behavior : animated_model_behavior {
	
	public bool active { 
		get { return gameObject.active; }
		set { gameObject.SetActiveRecursively(value); }
	}
	
	private rush_max_behavior parent;
	void Start () {
		if(transform.parent) parent = transform.parent.GetComponent<rush_max_behavior>();
		set_animation_properties("swerve_left",1);
		set_animation_properties("swerve_right",1);
		set_animation_properties("takeoff",0,1.5f);
	}
	
	/// <summary>
	/// True while any one of the three clips landing, transform_exit or landing_rush is playing.
	/// </summary>
	public bool playing_transform_animation() {
		return animation.IsPlaying("landing") || animation.IsPlaying("transform_exit") || animation.IsPlaying("landing_rush");
	}
	
	// called from maxflight.dae
	private void play_transform_enter() {
		play_animation("transform_enter");
		if(parent) parent.transform_vfx.Play();
	}
	// called from maxflight.dae
	private void set_transform_complete() { 
		if(parent) parent.transform_complete = true;
	}
	
	/// <summary>
	/// Both sound relays need the parent and its jukebox, so a missing jukebox silences them
	/// without error.
	/// </summary>
	private void play_sfx(string n) { if(parent && parent.sfx_jukebox) parent.sfx_jukebox.play_by_name(n); }
	private void play_sfx_from_set(string n) { if(parent && parent.sfx_jukebox) parent.sfx_jukebox.play_from_set(n); }
}
