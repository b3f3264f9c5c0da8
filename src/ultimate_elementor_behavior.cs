/*
 * Runs a final boss that cycles through attacks in a fixed digit sequence starting at a random
 * point, and plays a knock-down action once per stasis beam burst. Other calls freeze max, throw
 * one homing rock per start position, launch a tornado, move the parent between nodes, remove the
 * railing, and end with the bat animation and the parent's death.
 */
using UnityEngine;
using System;

public class ultimate_elementor_behavior : MonoBehaviour {
	
	public int freeze_strength = 5;
	public ParticleSystem stasis_beam_vfx;
	public GameObject destructible_railing;
	/// <summary>
	/// Each digit from 0 to 3 indexes attack_action_name, so that array needs at least four
	/// entries.
	/// </summary>
	private char[] _attack_order = "12301231023120312130213201321032".ToCharArray();
	public string[] attack_action_name;
	
	public bullet_behavior homing_rock_prefab;
	public Transform[] homing_rock_start_pos;
	public combat_tornado_behavior tornado;
	public Transform tornado_spawn_pos;
	
	public animated_model_behavior cement_bat;
	public string bat_animation;
	
	public combat_node_behavior collapse_node;
	private enemy_behavior _parent;
	private combat_maingame_behavior _maingame;
	
	private int _next_attack;
	
	void Start() {
		_next_attack = UnityEngine.Random.Range(0, _attack_order.Length);
	}
	
	void play_opening_dialogue() {
		if (globals.continuing) return;
		GetComponent<tutorial_element_behavior>().enabled = true;
	}
	
	void freeze_max() {
		if (!globals.combat_maingame.shooting_allowed()) return;
		globals.combat_maingame.max.freeze_strength = freeze_strength;
		globals.combat_maingame.max.frozen = true;
	}
	
	void summon_homing_rocks() {
		for (int i = 0; i < homing_rock_start_pos.Length; i++) {
			_maingame.new_bullet(homing_rock_prefab, homing_rock_start_pos[i].position, 0);
		}
	}
	
	void start_tornado() {
		// A running tornado is left where it is instead of being moved back to the spawn point.
		if (tornado.running) return;
		tornado.transform.position = tornado_spawn_pos.position;
		tornado.running = true;
	}
	
	void do_next_attack() {
		// Reads the current digit and advances with wraparound; at index 31 it reads 2 and then
		// returns to 0.
		int act = Convert.ToInt16(_attack_order[_next_attack].ToString());
		_parent.set_current_action_by_name(attack_action_name[act]);
		
		_next_attack++;
		_next_attack %= _attack_order.Length;
	}
	
	void set_node(int n) {
		_parent.node = n;
	}
	
	void destroy_railing() {
		if (destructible_railing.active) destructible_railing.SetActiveRecursively(false);
	}
	
	bool _stasis_beam_hit;
	void Update() {
		if (!_parent) _parent = transform.parent.GetComponent<enemy_behavior>();
		if (!_maingame) _maingame = globals.combat_maingame;
		
		// get knocked down if hit by stasis beam
		if (stasis_beam_vfx.isPlaying) {
			// The flag makes the hit fire only on the first frame the beam plays and resets once
			// the beam stops.
			if (!_stasis_beam_hit) {
				_stasis_beam_hit = true;
				_parent.set_current_action_by_name("stasis hit");
			}
		} else {
			_stasis_beam_hit = false;
		}
	}
	
	void lose_grapple() {
		cement_bat.play_animation(bat_animation);
		_parent.die();
	}
}
