using UnityEngine;

/// <summary>
/// Max in a rush. He sits under the dolly, and the main game sets his position every frame from
/// his lane and jump_height; here he only keeps his state, mode and models. The speed and flight
/// models are his children.
/// </summary>
public class rush_max_behavior : MonoBehaviour {
	public max_flight_model_behavior flight_model;
	public ParticleSystem transform_vfx;
	public sfx_jukebox_behavior sfx_jukebox;
	
	public float jump_apex_height = 2f;
	public float jump_duration = 0.6f;
	public float slide_duration = 0.6f;
	public float hurt_duration = 0.5f;
	public float lateral_move_duration = 0.1f;
	public string banter_sfx_set = "Speech_Max_Banter";
	
	/// <summary>
	/// Multiplies the run speed: 0 stops movement, input, score and pickups.
	/// </summary>
	[HideInInspector] public float speed = 0f;
	[HideInInspector] public float jump_height = 0f;
	/// <summary>
	/// Set by the models' animation events when a transform animation ends.
	/// </summary>
	[HideInInspector] public bool transform_complete = false;
	
	private max_rush_state_enum _state = max_rush_state_enum.start;
	private max_rush_mode_enum _mode = max_rush_mode_enum.speed;
	private max_rush_mode_enum _target_mode = max_rush_mode_enum.speed;
	private max_speed_model_behavior _speed_model;
	private bool _leaving = false;
	private float _timer = 0f;
	
	public max_rush_state_enum state {
		get { return _state; }
	}
	
	public max_rush_mode_enum mode {
		get { return _mode; }
	}
	
	void Awake() {
		max_speed_model_behavior[] models = GetComponentsInChildren<max_speed_model_behavior>(true);
		if (models.Length > 0) { _speed_model = models[0]; }
	}
	
	void Start() {
		// The speed model has no sound player of its own in the inspector.
		if (_speed_model) { _speed_model.sfx_jukebox = sfx_jukebox; }
	}
	
	private void play(string anim) {
		if (_mode == max_rush_mode_enum.flight) {
			if (flight_model) { flight_model.play_animation(anim); }
		} else if (_speed_model) {
			_speed_model.play_animation(anim);
		}
	}
	
	private void show_mode(max_rush_mode_enum m) {
		_mode = m;
		if (_speed_model) { _speed_model.active = (m == max_rush_mode_enum.speed); }
		if (flight_model) { flight_model.active = (m == max_rush_mode_enum.flight); }
	}
	
	/// <summary>
	/// Max arrives from combat in speed form and waits at the start until return_to_run.
	/// </summary>
	public void exit_combat_transform() {
		show_mode(max_rush_mode_enum.speed);
		_state = max_rush_state_enum.start;
		_leaving = false;
		speed = 0f;
		jump_height = 0f;
		play("trans_exit");
		if (transform_vfx) { transform_vfx.Play(); }
	}
	
	/// <summary>
	/// At the end of the rush Max stops and turns back into his combat form.
	/// </summary>
	public void start_combat_transform() {
		_leaving = true;
		_state = max_rush_state_enum.transforming;
		speed = 0f;
		jump_height = 0f;
		play("trans_enter");
		if (transform_vfx) { transform_vfx.Play(); }
		globals.sound_master.play("SFX_Max_Turbo_Transform_Short_A");
	}
	
	public void return_to_run() {
		_state = (_mode == max_rush_mode_enum.flight) ? max_rush_state_enum.flying : max_rush_state_enum.running;
		speed = 1f;
		jump_height = 0f;
		play(_mode == max_rush_mode_enum.flight ? "flying_loop" : "run");
	}
	
	/// <summary>
	/// Plays the lane change; the main game moves Max across.
	/// </summary>
	public void switch_tracks(int dir) {
		if (_mode == max_rush_mode_enum.flight) {
			play(dir < 0 ? "swerve_left" : "swerve_right");
		} else {
			play(dir < 0 ? "run_fast_left" : "run_fast_right");
		}
	}
	
	public void jump() {
		if (_state != max_rush_state_enum.running) { return; }
		_state = max_rush_state_enum.jumping;
		_timer = 0f;
		play("rush_jump");
		if (sfx_jukebox) { sfx_jukebox.play_from_set("SFX_Unit_Max_Foley_Whoosh_Rush_Jump"); }
	}
	
	public void slide() {
		if (_state != max_rush_state_enum.running) { return; }
		_state = max_rush_state_enum.sliding;
		_timer = 0f;
		play("slide");
	}
	
	/// <summary>
	/// The shield takes the whole hit; otherwise HP drops as in combat, and under 1 HP is defeat.
	/// </summary>
	public void get_hurt(int dmg) {
		if (_state == max_rush_state_enum.defeat) { return; }
		if (globals.max_shielded) {
			globals.max_shielded = false;
			globals.sound_master.play("SFX_Unit_Max_Turbo_Shield_Destroyed");
			globals.mission_UI.play_white_flash();
		} else {
			float d = dmg * globals.mission_damage_multiplier;
			globals.max_current_hp -= Mathf.CeilToInt(d / globals.store_item[store_item_type_enum.defense].total_value);
			globals.reset_goal_progress(goal_type_enum.combat_streak);
			globals.reset_goal_progress(goal_type_enum.coin_streak);
			globals.perfect_run = false;
		}
		
		if (globals.max_current_hp < 1) {
			defeat("collapse");
		} else if (_state == max_rush_state_enum.jumping) {
			_state = max_rush_state_enum.jump_hurt;
		} else if (_state == max_rush_state_enum.running || _state == max_rush_state_enum.sliding) {
			_state = max_rush_state_enum.hurt;
			_timer = 0f;
			jump_height = 0f;
			play("tumble");
		}
	}
	
	/// <summary>
	/// A crash into a blocked lane with nothing left to survive it.
	/// </summary>
	public void splat() {
		defeat("crash");
	}
	
	private void defeat(string anim) {
		_state = max_rush_state_enum.defeat;
		speed = 0f;
		jump_height = 0f;
		play(anim);
	}
	
	public void play_banter() {
		if (sfx_jukebox) { sfx_jukebox.play_from_set(banter_sfx_set); }
	}
	
	/// <summary>
	/// Flight mode ends flying, speed mode ends running, once transform_complete is set.
	/// </summary>
	public void start_transforming(max_rush_mode_enum m) {
		if (_state == max_rush_state_enum.defeat || _state == max_rush_state_enum.transforming) { return; }
		_target_mode = m;
		_state = max_rush_state_enum.transforming;
		transform_complete = false;
		jump_height = 0f;
		if (m == max_rush_mode_enum.flight) {
			play("trans_enter");
			globals.sound_master.play("SFX_Max_Turbo_Transform_Short_A");
		} else {
			play("landing");
		}
		if (transform_vfx) { transform_vfx.Play(); }
	}
	
	void Update() {
		switch (_state) {
			case max_rush_state_enum.jumping:
			case max_rush_state_enum.jump_hurt:
				_timer += Time.deltaTime;
				if (_timer >= jump_duration) {
					jump_height = 0f;
					_state = max_rush_state_enum.running;
					play("run");
				} else {
					jump_height = jump_apex_height * Mathf.Sin(Mathf.PI * _timer / jump_duration);
				}
				break;
			case max_rush_state_enum.sliding:
			case max_rush_state_enum.hurt:
				_timer += Time.deltaTime;
				if (_timer >= (_state == max_rush_state_enum.sliding ? slide_duration : hurt_duration)) {
					_state = max_rush_state_enum.running;
					play("run");
				}
				break;
			case max_rush_state_enum.transforming:
				if (transform_complete && !_leaving) {
					transform_complete = false;
					show_mode(_target_mode);
					if (_target_mode == max_rush_mode_enum.flight) {
						_state = max_rush_state_enum.flying;
						play("takeoff");
					} else {
						return_to_run();
					}
				}
				break;
		}
	}
}
