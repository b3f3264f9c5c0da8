/*
 * Plays the wall's action animation and enables the opening tutorial unless continuing; show_hint
 * enables the parent's hint only when its hp is unchanged since the previous call, and otherwise
 * stores the new hp.
 */
using UnityEngine;

public class fire_elementor_behavior : MonoBehaviour {
	
	public GameObject wall;
	private enemy_behavior _parent;
	private int _last_hint_check_hp;
	
	void destroy_wall() {
		wall.animation.Play("action");
	}
	
	void play_opening_dialogue() {
		if (globals.continuing) return;
		GetComponent<tutorial_element_behavior>().enabled = true;
	}
	
	void show_hint() {
		if (_parent.hp == _last_hint_check_hp) {
			_parent.GetComponent<tutorial_element_behavior>().enabled = true;
		}
		else _last_hint_check_hp = _parent.hp;
	}
	
	void Start() {
		_parent = transform.parent.GetComponent<enemy_behavior>();
	}
}
