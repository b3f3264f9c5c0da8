/*
 * Collectible item that applies its reward when the player reaches it and then hides its model. In
 * combat it is collected when max stands still on the pickup's node, and otherwise it times out
 * and shrinks away; in rush mode it is collected when max comes within one unit. The parent passed
 * to initialize is watched each frame, and the whole object is deactivated once that parent is
 * destroyed.
 */
using UnityEngine;

public class pickup_behavior : MonoBehaviour {
	
	public int node = -1;
	public pickup_type_enum type;
	public int pickup_value;
	public GameObject model;
	public ParticleSystem get_vfx;
	public ParticleSystem disappear_vfx;
	public bool auto_disappear = true;
		
	private Transform _parent_transform;
	private bool _initialized = false;
	private float timer = 0f;
	private TweenScale tween;
	
	
	/// <summary>
	/// Reads the model's state but writes the whole object, so after get hides the model this
	/// reports false while the object itself stays active.
	/// </summary>
	public bool active {
		get { return model.active; }
		set { gameObject.SetActiveRecursively(value); }
	}
	
	
	// Use this for initialization
	void Start(){
		tween = model.GetComponent<TweenScale>();
		reset();
	}
	
	public void reset() {
		gameObject.SetActiveRecursively(true);
		// Random yaw goes on whichever transform spins; when the root does not spin, its local
		// rotation is cleared.
		if(GetComponent<constant_spin_behavior>()) {
			transform.eulerAngles = new Vector3(0f, Random.Range(0, 360), 0f);
		} else {
			if(model.GetComponent<constant_spin_behavior>()) {
				model.transform.eulerAngles = new Vector3(0f, Random.Range(0, 360), 0f);
			}
			transform.localRotation = Quaternion.identity;
		}
		
		if(disappear_vfx) {
			disappear_vfx.Play();
		}
	}
	
	public void initialize(Vector3 v, Transform p) {
		transform.position = v;
		// Spinning pickups keep their own rotation; others take the parent's.
		if(!GetComponent<constant_spin_behavior>()) { transform.rotation = p.rotation; }
		_parent_transform = p;
		_initialized = true;
	}
	
	public void get(){
		// Because active tracks the model, a pickup collected once cannot be collected again until
		// reset shows it.
		if(!active) { return; }
		
		// 0 spawns no flying coin, 1 a normal coin and 2 a gold one, passed on as pop_type > 1.
		int pop_type = 0;
	
		switch(type) {
			case(pickup_type_enum.health):
				globals.max_current_hp += pickup_value;
				globals.mission_UI.sfx_jukebox.play_from_set("SFX_UI_Collect_Second_Wind");
				break;
			case(pickup_type_enum.money):
				globals.change_currency(pickup_value);
				if(globals.rush_maingame) {
					int coin_pitch = globals.rush_maingame.coin_pitch;
					globals.sound_master.play("SFX_UI_Collect_Copper_Canyon_Coin_Pitch_" + coin_pitch.ToString());
				} else {
					globals.mission_UI.sfx_jukebox.play_from_set("SFX_UI_Collect_Copper_Canyon_Coin");
				}
				pop_type = 1;
				break;
			case(pickup_type_enum.flight):
				if(globals.rush_maingame) {
					globals.rush_maingame.max.start_transforming(max_rush_mode_enum.flight);
				}
				globals.mission_UI.sfx_jukebox.play_from_set("SFX_UI_Collect_Flight");
				break;
			case(pickup_type_enum.bonus_coin):
				globals.change_currency(pickup_value);
				globals.sound_master.play("SFX_UI_Collect_Copper_Canyon_Coin_Gold");
				pop_type = 2;
				break;
			case(pickup_type_enum.double_coin):
				globals.change_currency(pickup_value);
				if(globals.rush_maingame) { 
					int coin_pitch = globals.rush_maingame.coin_pitch;
					globals.sound_master.play("SFX_UI_Collect_Copper_Canyon_Coin_Pitch_" + coin_pitch.ToString());
					
					if(globals.rush_maingame.flight_mode) {
						globals.increment_goal_progress(goal_type_enum.flight_coins, pickup_value);
					}
				} else {
					globals.mission_UI.sfx_jukebox.play_from_set("SFX_UI_Collect_Copper_Canyon_Coin");
				}
				pop_type = 1;
				break;
			case(pickup_type_enum.double_bonus_coin):
				globals.change_currency(pickup_value);
				globals.sound_master.play("SFX_UI_Collect_Copper_Canyon_Coin_Gold");
				if(globals.rush_maingame && globals.rush_maingame.flight_mode) {
					globals.increment_goal_progress(goal_type_enum.flight_coins, pickup_value);
				}
				pop_type = 2;
				break;
			case(pickup_type_enum.daily_challenge):
				globals.increment_daily_challenge_progress();
				globals.sound_master.play("SFX_UI_Consumable_Letter_PickUp");
				break;
		}
		
		model.SetActiveRecursively(false);

		if(get_vfx) {
			get_vfx.Play();
		}
		
		if(pop_type > 0) {
			Vector2 screen_pos = globals.mission_camera.camera.WorldToScreenPoint(transform.position);
			globals.mission_UI.new_flying_coin(screen_pos, pop_type > 1);
		}
	}
	
	public void parent_check() {
		if(_parent_transform == null && _initialized) {
			active = false;
			_initialized = false;
		}
	}
	
	
	public void combat_update(combat_maingame_behavior maingame) {
		if(!maingame.max.moving && maingame.max.current_node == node){
			get();
		} else {
			if(maingame.shooting_allowed() && auto_disappear) {
				timer += Time.deltaTime;
				// The timer only advances while shooting is allowed and is never cleared here, so
				// once past the limit the reverse scale tween is played each frame and the model
				// is hidden when the tween factor reaches 0.
				if(timer > globals.COMBAT_PICKUP_DISAPPEAR_TIME) {
					if(disappear_vfx && !disappear_vfx.isPlaying) { 
						disappear_vfx.Play();
					}
					tween.Play(false);
					if(tween.tweenFactor == 0f) { model.SetActiveRecursively(false); }
				}
			}
		}
	}
	
	void Update(){
		if(_parent_transform == null && _initialized) {
			active = false;
			_initialized = false;
			return;
		}
		
		if(!model.active) { return; }
		
		// Combat mode takes priority; rush collection compares squared distance with 1, so any
		// distance under 1 unit collects.
		if(globals.combat_maingame) {
			combat_update(globals.combat_maingame);
		} else {
			if(globals.rush_maingame) {
				if(Vector3.SqrMagnitude(transform.position - globals.rush_maingame.max.transform.position) < 1f) {
					get();
				}
			}
		}
	}
}
