/*
 * Runs a turret whose parent hp is reset to 100 every frame. A countdown from wait_time fills a
 * hack meter drawn over meter_pos, and at zero sets readyToFire, whose setter swaps red lights for
 * green. turboranged acts only when ready and restarts both. Everything pauses while shooting is
 * disallowed, the parent is invulnerable or max is in strength mode.
 */
using UnityEngine;

public class mobile_stasis_turret_behavior : MonoBehaviour {
	
	public Transform meter_pos;
	public GameObject red_lights;
	public GameObject green_lights;
	
	private enemy_behavior _parent;
	private enemy_model_behavior _model;
	private float _countdown;
	private hack_meter_behavior _hack_meter;
	public float wait_time = 10.0f;
	private bool _ready_to_fire = true;
	
	void Start() {
		_hack_meter = globals.mission_UI.hack_meter;
		_countdown = wait_time;
		// The field starts true, so this assignment differs from it and the setter actually
		// switches on the red lights.
		readyToFire = false;
	}
	
	void turboranged() {
		if (readyToFire) {
			readyToFire = false;
			_countdown = wait_time;
			_parent.set_current_action_by_name("activate");
		}
	}
	
	bool readyToFire {
		get { return _ready_to_fire; }
		set {
			if (_ready_to_fire != value) {
				green_lights.SetActiveRecursively(value);
				red_lights.SetActiveRecursively(!value);
				_ready_to_fire = value;
			}
		}
	}
	
	void Update() {
		if (!_parent) _parent = transform.parent.GetComponent<enemy_behavior>();
		if (!_model) _model = GetComponent<enemy_model_behavior>();
		
		_parent.hp = 100;
		if (!globals.combat_maingame.shooting_allowed() || _parent.invulnerable() || globals.combat_maingame.max.mode == max_combat_mode_enum.strength) {
			if (_hack_meter) _hack_meter.active = false;
			return;
		}
		
		if (_countdown > 0) {
			_countdown -= Time.deltaTime;
			if (_hack_meter) {
				_hack_meter.active = true;
				// Progress runs from 0 to 10; for example, wait_time 10 with 2.5 seconds left
				// gives 7.5.
				_hack_meter.progress = (1.0f - _countdown / wait_time) * 10.0f;
				Vector2 pos = globals.combat_maingame.main_camera.WorldToScreenPoint(meter_pos.position);
				_hack_meter.transform.position = globals.mission_UI.ui_camera.ScreenToWorldPoint(pos);
			}
			readyToFire = false;
		} else {
			readyToFire = true;
		}
		
	}
}
