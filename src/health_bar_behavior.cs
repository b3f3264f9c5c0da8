/*
 * Shows the player's hit points as a row of pips that step one at a time toward
 * globals.max_current_hp, along with a normal or hurt portrait. _current_pip is the displayed
 * count, and it moves by one pip per hp_change_delay. Update also slowly regenerates hit points
 * while suit repair is owned. On a downward step it plays warning sounds and may start the health
 * tutorial.
 */
using UnityEngine;
using System.Collections.Generic;

public class health_bar_behavior : MonoBehaviour {
	public health_pip_behavior health_pip_prefab;
	public float hp_change_delay = .1f;
	public int pip_h_spacing;
	public int pip_v_spacing;
	public UISprite normal_portrait;
	public UISprite hurt_portrait;
	public ParticleSystem hp_loss_vfx;
	public string[] hp_threshold_sfx;
	List<health_pip_behavior> pip;
	int _current_pip;
	float _hp_change_countdown;
	float _regen_countdown;
	int _previous_hp;

	public bool active { set { gameObject.SetActiveRecursively(value); if (value) { update_portrait(); } } }

	void Start() {
		pip = new List<health_pip_behavior>();
		// There is one pip per possible hit point. Odd pips are raised by pip_v_spacing, which
		// gives a zigzag row.
		for (int i = 0; i < globals.max_maximum_hp; i++) {
			health_pip_behavior new_pip = Instantiate(health_pip_prefab) as health_pip_behavior;
			new_pip.transform.parent = transform;
			new_pip.transform.localPosition = new Vector3(i * pip_h_spacing, (i%2) * pip_v_spacing, 0);
			new_pip.transform.localRotation = Quaternion.identity;
			pip.Add(new_pip);
		}
		// The displayed count starts at 0, so the bar fills up pip by pip after it appears.
		_current_pip = 0;
		_previous_hp = globals.max_maximum_hp;
		update_portrait();
	}
	
	/// <summary>
	/// Gives one free health consumable and highlights its button. This happens only at 1 or 2 hit
	/// points, when no tween, dialogue, arrow or comic is in the way and the highlight isn't
	/// already on. After HEALTH_TUTORIAL_REPEAT grants, the step is marked finished.
	/// </summary>
	void health_tutorial_check() {
		if (globals.tutorial_step_finished(tutorial_step_enum.health)) { return; }
		if (globals.max_current_hp < 1 || globals.max_current_hp > 2) { return; }
		if (globals.mission_UI.consumable_button_panel.tweening) { return; }
		if (globals.mission_UI.dialogue_panel.showing || globals.mission_UI.tutorial_arrow.active 
					|| globals.mission_UI.comic_book_active) { return; }
		if (globals.mission_UI.consumable_button_panel.health_button.GetComponent<tutorial_element_behavior>().enabled) { return; }
		
		globals.store_item[store_item_type_enum.consumable_health].level++;
		globals.mission_UI.consumable_button_panel.update_quantities();
		globals.mission_UI.consumable_button_panel.health_button.GetComponent<tutorial_element_behavior>().enabled = true;

		globals.health_tutorial_count++;
		if (globals.health_tutorial_count >= globals.HEALTH_TUTORIAL_REPEAT) {
			globals.set_tutorial_step_finished(tutorial_step_enum.health);
		}
	}

	void update_portrait() {
		// Uses integer half: with a maximum of 5, the hurt portrait shows at 2 hit points or
		// fewer. The dying frame follows the hurt portrait.
		if (globals.max_current_hp <= globals.max_maximum_hp/2) {
			normal_portrait.gameObject.active = false;
			hurt_portrait.gameObject.active = true;
		} else {
			normal_portrait.gameObject.active = true;
			hurt_portrait.gameObject.active = false;
		}
		if (globals.mission_UI.dying_frame) {
			globals.mission_UI.dying_frame.SetActiveRecursively(hurt_portrait.gameObject.active);
		}
	}
	
	/// <summary>
	/// Hit points index hp_threshold_sfx, so entry 0 plays at 0 hit points. Values past the end of
	/// the array, and null or empty entries, play nothing.
	/// </summary>
	void threshold_sfx_check() {
		if (globals.max_current_hp >= hp_threshold_sfx.Length) { return; }
		string sfx = hp_threshold_sfx[globals.max_current_hp];
		if (sfx != null && sfx != string.Empty) { globals.sound_master.play(sfx); }
	}

	void Update() {
		// slowly regen HP if suit repair is active
		if (globals.max_current_hp < globals.max_maximum_hp && globals.store_item[store_item_type_enum.suit_repair].total_value > 0) {
			_regen_countdown += Time.deltaTime;
			if (_regen_countdown > globals.REGEN_FREQUENCY) {
				globals.max_current_hp++;
				globals.sound_master.play("SFX_UI_Health_Restore_Premium_Point");
				_regen_countdown = 0;
			}
		} else {
			_regen_countdown = 0;
		}

		// each increment has a slight delay.
		_hp_change_countdown += Time.deltaTime;
		// Nothing below runs until the delay has passed. A step resets the countdown to 0, which
		// is what the check further down tests.
		if (_hp_change_countdown < hp_change_delay) { return; }

		// gain or lose health - this code hacks a gradual effect on top of the pips flipping individually
		if (_current_pip < globals.max_current_hp) {
			_current_pip++;
			_hp_change_countdown = 0;
		} else if (_current_pip > globals.max_current_hp) {
			// Loss vfx plays at the pip being emptied, and only if that pip is within the list.
			if (_current_pip <= globals.max_maximum_hp) {
				if (hp_loss_vfx) {
					if (_current_pip > 0) {
						hp_loss_vfx.transform.position = pip[_current_pip - 1].transform.position + new Vector3(0,0,-0.25f);
					} else {
						hp_loss_vfx.transform.position = pip[0].transform.position + new Vector3(0,0,-0.25f);
					}
					hp_loss_vfx.Play();
				}
			}
			_current_pip--;
			_hp_change_countdown = 0;
		}
		
		// Pip i is full while i < _current_pip. _previous_hp is only updated on a step, so a drop
		// is noticed on the first step after it.
		if (_hp_change_countdown == 0) {
			for (int i = 0; i < globals.max_maximum_hp; i++) {
				pip[i].set_value(_current_pip - i);
			}
			
			update_portrait();
			
			if (globals.max_current_hp < _previous_hp) {
				if (globals.max_current_hp > 0 && hurt_portrait.gameObject.active) {
					globals.mission_UI.sfx_jukebox.play_from_set("SFX_UI_Low_Health_Warning");
					health_tutorial_check();
				} 
				threshold_sfx_check();
			}
			
			_previous_hp = globals.max_current_hp;
		}
	}
}
