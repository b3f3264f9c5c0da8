/*
 * Drives a boss whose two pillar enemies guard two bridges. Update lazily finds the main game, the
 * parent enemy (recording its starting hp) and the pillars on the left and right nodes, and calls
 * die() on both right away; summon_pillar later restores one of them. When a pillar drops to zero
 * hp while its bridge is hidden, that bridge falls, the parent's node is linked to that side and
 * the parent is stunned. During the stun, bring_me_max walks max across, and explode_bridges
 * undoes all of this.
 */
using UnityEngine;

public class earth_elementor_behavior : MonoBehaviour {
	
	public GameObject environment_model;
	public string bridge_stunned_action = "bridge stunned";
	public string summon_rocks_action = "throw rock";
	public string melee_action = "haymaker";
	public combat_node_behavior left_node;
	public combat_node_behavior right_node;
	public combat_bridge_behavior left_bridge;
	public combat_bridge_behavior right_bridge;
	
	private enemy_behavior _left_pillar;
	private enemy_behavior _right_pillar;
	private enemy_behavior _parent;
	private combat_maingame_behavior _maingame;
	private int _starting_hp = -1;
	
	public int pillar_hp = 10;
	
	public int pillars_until_hint = 3;
	private int _pillars_since_hint;
	
	public bullet_behavior homing_rock_prefab;
	public Transform[] homing_rock_start_pos;
	private int _homing_rocks;
	
	void destroy_environment() {
		environment_model.animation.Play("action");
		
		globals.mission_camera.shake = 3.0f;
	}
	
	void check_bridges() {
		// Does nothing while either pillar is up or both bridges are hidden; otherwise it picks
		// melee if max is on the parent's node and the default action if not.
		if (_left_pillar.active || _right_pillar.active) return;
		if (left_bridge.hidden && right_bridge.hidden) return;
		
		// check if max is on a node
		if (_maingame.max.current_node == _parent.node) {
			_parent.set_current_action_by_name(melee_action);
		} else {
			_parent.current_action = _parent.default_action;
		}
	}
	
	void explode_bridges() {
		left_bridge.explode();
		right_bridge.explode();
		topple_pillar();
		// Clears the link Update set when a bridge fell, so the parent's node no longer leads to a
		// side node.
		_maingame.node[_parent.node].reachable_nodes[0] = null;
		
		globals.mission_camera.shake = 2.0f;
		
		if (_homing_rocks > 0) {
			_parent.default_action.next_action = new string[] {summon_rocks_action};
		}
	}
	
	void increment_homing_rocks() {
		_homing_rocks++;
		_pillars_since_hint = 0;
	}
	
	/// <summary>
	/// Any value above zero selects the right pillar; zero or less selects the left.
	/// </summary>
	void summon_pillar(int right) {
		enemy_behavior pillar;
		if (right > 0)
			pillar = _right_pillar;
		else
			pillar = _left_pillar;
		
		pillar.hp = pillar_hp;
		pillar.gameObject.SetActiveRecursively(true);
		pillar.set_current_action_by_name("rise");
	}
	
	void topple_pillar() {
		if (_left_pillar.active)
			_left_pillar.set_current_action_by_name("fall forward");
		if (_right_pillar.active)
			_right_pillar.set_current_action_by_name("fall forward");
	}
	
	void rang_hint_check() {
		// The count rises even when the hint is suppressed; with pillars_until_hint 3, the third
		// call enables the left pillar's tutorial, or the right's if the left is inactive.
		++_pillars_since_hint;
		
		if (_maingame.solo_steel.active || _maingame.turborang.active) return;
		
		if (_pillars_since_hint >= pillars_until_hint) {
			if (_left_pillar.active) {
				_left_pillar.GetComponent<tutorial_element_behavior>().enabled = true;
			} else if (_right_pillar.active) {
				_right_pillar.GetComponent<tutorial_element_behavior>().enabled = true;
			}
		}
	}
	
	void summon_homing_rocks() {
		// _starting_hp stays -1 until Update has read the parent's hp, so no rocks are thrown
		// before that.
		if (_starting_hp < 1) return;
		if (_homing_rocks < 1) return;
		
		if (_homing_rocks > homing_rock_start_pos.Length) {
			_homing_rocks = homing_rock_start_pos.Length;
		}
		
		// Starts at a random position and wraps; with 4 positions, 3 rocks and start 2, the rocks
		// use positions 2, 3 and 0.
		int start_i = Random.Range(0, homing_rock_start_pos.Length);
		for (int i = 0; i < _homing_rocks; i++) {
			int pos_i = (i + start_i) % homing_rock_start_pos.Length;
			_maingame.new_bullet(homing_rock_prefab, homing_rock_start_pos[pos_i].position, 0);
		}
	}
	
	void bring_me_max() {
		int bridge_node;
		if (!left_bridge.hidden && !left_bridge.model.animation.isPlaying)
			bridge_node = _left_pillar.node;
		else if (!right_bridge.hidden && !right_bridge.model.animation.isPlaying)
			bridge_node = _right_pillar.node;
		else return;
		
		// check if max is on a node
		if (_maingame.max.current_node == _parent.node) {
			_pillars_since_hint = 0;
		} else if (_maingame.max.current_node == bridge_node) {
			// Moves max one hop per call, from the bridge node to the parent's node or from
			// elsewhere to the bridge node; Update calls this every frame of the stunned action.
			_maingame.max.move_to(_maingame.node[_parent.node], false);
		} else
			_maingame.max.move_to(_maingame.node[bridge_node], false);
	}
	
	void Update() {
		if (!_maingame) _maingame = globals.combat_maingame;
		if (!_parent) {_parent = transform.parent.GetComponent<enemy_behavior>(); _starting_hp = _parent.hp;}
		if (!_left_pillar) {_left_pillar = _maingame.enemy_on_node(left_node.number); _left_pillar.die();}
		if (!_right_pillar) {_right_pillar = _maingame.enemy_on_node(right_node.number); _right_pillar.die();}
		
		if (_parent.current_action != null) {
			if (_parent.current_action.name == bridge_stunned_action) {
				bring_me_max();
			} else {
				if (_left_pillar.hp <= 0 && left_bridge.hidden) {
					left_bridge.fall();
					_maingame.node[_parent.node].reachable_nodes[0] = left_node;
					_parent.set_current_action_by_name(bridge_stunned_action);
					// Restoring hp keeps this dead pillar from making the bridge fall again the
					// next time it is hidden.
					_left_pillar.hp = pillar_hp;
				}
				
				if (_right_pillar.hp <= 0 && right_bridge.hidden) {
					right_bridge.fall();
					_maingame.node[_parent.node].reachable_nodes[0] = right_node;
					_parent.set_current_action_by_name(bridge_stunned_action);
					_right_pillar.hp = pillar_hp;
				}
			}
		}
		
		// A pillar attacking cuts short the parent's stunned or hurt state by returning it to its
		// default action.
		if (_parent.state == enemy_state_enum.stunned || _parent.state == enemy_state_enum.hurt) {
			if (_left_pillar.state == enemy_state_enum.attacking ||
				_right_pillar.state == enemy_state_enum.attacking) {
				_parent.current_action = _parent.default_action;
			}
		}
	}
}
