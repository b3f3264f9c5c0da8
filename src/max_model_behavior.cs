/*
 * Main combat model for the hero. It sets animation layers, attaches a shield instance, cycles the
 * attack clips in order and picks finisher clips at random. The active setter turns on the whole
 * hierarchy and then switches off either the head or the helmet depending on helmeted, so exactly
 * one of them stays visible. The private methods below are event targets: they throw the
 * turborang, toggle the chest piece and play sounds through sfx_jukebox when it is set.
 */
using UnityEngine;

[AddComponentMenu("Max Steel/Model/max_model_behavior")]
public class max_model_behavior : animated_model_behavior {
	public GameObject chest_steel;
	public GameObject head_model;
	public GameObject helmet_model;
	
	public bool helmeted = true;
	public max_shield_behavior shield_prefab;
	public string[] attack_anim = new string[]{"attack_1", "attack_2","attack_3","attack_4"};
	public string[] finisher_anim;
	
	internal sfx_jukebox_behavior sfx_jukebox;
	
	public bool active { 
		get { return gameObject.active; }
		set { 
			// SetActiveRecursively turns on head and helmet alike, so the unwanted one has to be
			// switched off after it; swapping this order would leave both visible.
			gameObject.SetActiveRecursively(value);
			// head and helmet configurations
			if(helmeted) head_model.SetActiveRecursively(false);
			else helmet_model.SetActiveRecursively(false);
			
		}
	}
	
	public bool playing_trans_animation { get {
		if(animation.IsPlaying("trans_idle")) return true;
		if(animation.IsPlaying("trans_enter")) return true;
		return false;
	}}
	
	// caution! collapse anim is tricksy
	public bool playing_hurt_animation { get {
		if(animation.IsPlaying("hurt_low")) return true;
		if(animation.IsPlaying("tumble")) return true;
		if(animation.IsPlaying("standup")) return true;
		return false;
	}}
	
	public bool playing_attack_animation { get {
		bool result = false;
		
		// The loop does not stop early; the result becomes true as soon as any listed attack clip
		// is playing.
		foreach(string a in attack_anim) 
			if(animation.IsPlaying(a)) result = true;
		
		// Finishers are optional, so a null or empty list simply adds nothing to the check.
		if(finisher_anim != null && finisher_anim.Length > 0) {
			foreach(string b in finisher_anim) 
				if(animation.IsPlaying(b)) result = true;
		}
		
		return result;
	}}
	
	private int _next_attack = 0;
	void Start() {
		set_animation_properties("run",0);
		set_animation_properties("slide",0);
		set_animation_properties("jump_back",1);
		set_animation_properties("victory",1);
		set_animation_properties("collapse",1);
		set_animation_properties("jump_exit",1,1.5f);
		set_animation_properties("jump",1);
		set_animation_properties("rush_jump",1);
		set_animation_properties("trans_enter",2);
		set_animation_properties("trans_exit",2);
		
		set_animation_properties("pulse",2);
		
		set_animation_properties("hurt_low",2);
		set_animation_properties("tumble",2);
		set_animation_properties("standup",2);
		
		set_animation_properties("steel_blast",2);
		set_animation_properties("turborang_hold",2);
		set_animation_properties("throw_turborang",2);
		
		set_animation_properties("ice chip",2);
		set_animation_properties("ice break",2);
		
		// The dash attacks go on layer 3 and mix only from the Spine1 bone down, so they drive the
		// upper body while lower-layer clips such as run keep moving the legs.
		animation["dash_attack_R"].layer = 3;
		animation["dash_attack_R"].AddMixingTransform(transform.FindChild("Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1"));
		animation["dash_attack_L"].layer = 3;
		animation["dash_attack_L"].AddMixingTransform(transform.FindChild("Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1"));
		
		// Attack and finisher clips share layer 3 with the dash attacks, above the layer 2
		// transform, hurt and blaster clips.
		for(int i =0; i < attack_anim.Length; i ++) {
			set_animation_properties(attack_anim[i],3,1.5f);
		}
		
		for(int i = 0; i < finisher_anim.Length; i ++) {
			set_animation_properties(finisher_anim[i],3,1.5f);
		}
		
		//initialize shield
		if(shield_prefab) {
			// The shield copy keeps the prefab's name and sits at this model's origin with unit
			// scale, so it follows the model wherever it moves.
			max_shield_behavior shield = Instantiate(shield_prefab) as max_shield_behavior;
			shield.name = shield_prefab.name;
			shield.transform.parent = transform;
			shield.transform.localPosition = Vector3.zero;
			shield.transform.localScale = Vector3.one;
		} else {
			Debug.LogWarning("no shield prefab on: " + globals.full_path(transform));
		}
	}
	
	/// <summary>
	/// With the four default clips, successive calls play attack_1, attack_2, attack_3, attack_4
	/// and then attack_1 again, because the index wraps by the array length.
	/// </summary>
	public void play_attack_animation() {
		play_animation(attack_anim[_next_attack]);
		_next_attack ++;
		_next_attack %= attack_anim.Length;
	}
	
	public void play_random_finisher() {
		if(finisher_anim != null && finisher_anim.Length > 0) {
			// Integer Random.Range excludes its upper bound, so any finisher index from 0 to
			// Length-1 can be chosen.
			play_animation(finisher_anim[Random.Range(0,finisher_anim.Length)]);
		} else {
			Debug.Log("no finishers. playing attack animation.");
			// Without finishers, the next attack in the cycle plays instead and advances the
			// cycle.
			play_attack_animation();
		}
	}
	
	// called from events
	private void fire_turbo_pulse() {
	}
	
	private void throw_turborang() {
		globals.combat_maingame.turborang.activate();
	}
	
	/// <summary>
	/// A positive argument shows the chest piece and its children; zero or less hides them.
	/// </summary>
	private void chest_steel_active(int a) {
		chest_steel.SetActiveRecursively(a > 0);
	}
	
	private void play_sfx(string n) { if(sfx_jukebox) sfx_jukebox.play_by_name(n); }
	private void play_sfx_from_set(string n) { if(sfx_jukebox) sfx_jukebox.play_from_set(n); }
	
	void Update() {
	}
}
