/*
 * Strength form model used in grapples. It takes the grapple clip names from the
 * combat_max_behavior on its parent and sets flags when hits land or watching is requested. It
 * also turns the mission camera toward the center point by way of a watcher transform.
 */
using UnityEngine;

[AddComponentMenu("Max Steel/Model/max_strength_model_behavior")]
public class max_strength_model_behavior : animated_model_behavior {
	public bool hit;
	public bool watch_me;
	public Transform center;
	
	internal Transform watcher;
	
	public bool active { 
		get { return gameObject.active; }
		set { gameObject.SetActiveRecursively(value); }
	}
	
	private combat_max_behavior _parent;
	
	public bool playing_trans_animation { get {
		if(animation.IsPlaying("trans_idle")) return true;
		if(animation.IsPlaying("trans_enter")) return true;
		return false;
	}}
	
	void Start () {
		animation["trans_enter"].layer = 2;
		animation["trans_exit"].layer = 2;
		
		// The parent is fetched lazily here and in idling, whichever runs first; Start then puts
		// the grapple win and lose clips on layer 2, the same layer as the transform clips.
		if(!_parent) _parent = transform.parent.GetComponent<combat_max_behavior>();
		
		set_animation_properties(_parent.grapple_win_anim,2);
		set_animation_properties(_parent.grapple_lose_anim,2);
	}
	
	private void hit_enemy() {
		// This class never clears hit, so it stays true until something else resets it.
		hit = true;
		globals.mission_UI.sfx_jukebox.play_from_set("SFX_UI_Grapple_Impact_Victory");
	}
	
	/// <summary>
	/// Idle means that none of the parent's grapple loop, lose or win clips is playing.
	/// </summary>
	public bool idling() {
		if(!_parent) _parent = transform.parent.GetComponent<combat_max_behavior>();
		return !animation.IsPlaying(_parent.grapple_loop_anim) 
			&& !animation.IsPlaying(_parent.grapple_lose_anim)
				&& !animation.IsPlaying(_parent.grapple_win_anim);
	}
	
	/// <summary>
	/// Any positive argument sets watch_me to true; zero or less sets it to false.
	/// </summary>
	private void set_watch_me(int b) {
		watch_me = b > 0;
	}
	
	public void update_watcher() {
		// The watcher is created once and parented to the arena, so it is removed with the arena.
		if(!watcher) {
			GameObject a = new GameObject();
			a.name = "watcher";
			watcher = a.transform;
			watcher.parent = globals.combat_maingame.arena.transform;
		}
		// update position and orientation of watcher
		watcher.position = globals.mission_camera.transform.position;
		watcher.LookAt(center);
		// The watcher stands at the camera's own position and faces center, so jumping to it
		// leaves the camera in place and only turns it toward center.
		globals.mission_camera.jump_to_focus(watcher);
	}
}
