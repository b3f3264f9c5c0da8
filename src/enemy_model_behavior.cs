using UnityEngine;

[AddComponentMenu("Max Steel/Model/enemy_model_behavior")]
public class enemy_model_behavior : animated_model_behavior {
	private enemy_behavior parent;
	
	[HideInInspector] public bool test_hit = false;
	
	/// <summary>
	/// The second argument is the animation layer: 0 for looping movement such as walk, 1 for
	/// actions that play over it. A third argument sets the playback speed of a few clips.
	/// </summary>
	private void setup_animations() {
		set_animation_properties("impact_hi",1);
		set_animation_properties("impact_lo",1);
		set_animation_properties("hurt_hi",1);
		set_animation_properties("hurt_lo",1);
		set_animation_properties("hurt",1);

		set_animation_properties("attack",1);
		set_animation_properties("attack_1",1);
		set_animation_properties("attack_3",1);
		set_animation_properties("attack_absorb",1);
		
		set_animation_properties("death",1);
		set_animation_properties("walk",0);
		
		// for Vexor
		set_animation_properties("melee",1);
		set_animation_properties("melee_1",1);
		set_animation_properties("melee_2",1);
		set_animation_properties("melee_3",1);
		set_animation_properties("hammer_idle",0);
		set_animation_properties("hammer_down",1);
		set_animation_properties("grapple_timeout",1);
		set_animation_properties("drop",0);
		set_animation_properties("drop_exit",1,1.5f);
		
		// for Toxtar
		set_animation_properties("spawn",1);
		set_animation_properties("overload",1,.5f);
		set_animation_properties("rumble",1,.75f);
		set_animation_properties("rumble_start",1,.75f);
		set_animation_properties("barrage_loop",0,1);
		
		// for clearance
		set_animation_properties("haymaker",1);
		set_animation_properties("throw_rock",1);
		set_animation_properties("blaster_multi",1);
		set_animation_properties("summon_fire",1);
		set_animation_properties("throw_fireball",1);

		// for holos
		set_animation_properties("hold L",1);
		set_animation_properties("hold R",1);
		set_animation_properties("hit stasis",1);
		set_animation_properties("respawn death",1);
		
		set_animation_properties("jump_out",1);
	}
	
	void Start () {
		// parent stays null when there is no parent or it has no enemy_behavior, so each event
		// handler below does nothing in that case.
		if(transform.parent) parent = transform.parent.GetComponent<enemy_behavior>();
		setup_animations();
	}
	
	// the following will be called as events from the animation
	
	/// <summary> Tells the parent to die </summary>
	private void die() {
		if(parent)
			parent.die();	
	}
	
	/// <summary> tells the parent to retarget </summary>
	private void retarget() {
		if(parent)
			parent.retarget();
	}
	
	/// <summary> tells the parent to shoot </summary>
	private void shoot() {
		if(parent)
			parent.shoot();
	}
	
	private void multishot(int s) {
		if(parent)
			parent.multishot(s);
	}
	
	/// <summary> tells the parent to hit close </summary>
	private void close_hit(int dmg=1) {
		
		if(parent)
			parent.close_hit(dmg);
		else
			test_hit = true;
	}

	/// <summary> tells the parent to knock back </summary>
	private void knock_back(int dmg=1) {
		if(parent)
			parent.knock_back(dmg);
	}
	
	private void hit_target_node(int dmg = 1) {
		if(parent)
			parent.hit_target_node(dmg);
	}
	
	/// <summary> tells the parent to face the camera </summary>
	private void face_camera(float n) {
		if(parent) parent.face_camera(n);
	}
	
	private void set_rotation(float r) {
		if(parent) parent.set_rotation(r);
	}
	
	private void play_sfx(string n) {
		if(parent) parent.sfx_jukebox.play_by_name(n);
	}
	
	private void play_sfx_from_set(string n) {
		if(parent) parent.sfx_jukebox.play_from_set(n);
	}

	private void enable_tutorial_arrow() {
		if(parent && parent.GetComponent<tutorial_element_behavior>())
			parent.GetComponent<tutorial_element_behavior>().enabled = true; 
	}
	
	private void set_maximum_enemy_count(int n) {
		// Writes to the global combat game, not to the parent, so it works without an
		// enemy_behavior.
		if(globals.combat_maingame)
			globals.combat_maingame.maximum_enemy_count = n;
	}
}
