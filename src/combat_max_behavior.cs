/*
 * Drives Max during combat through a state machine and a per-frame Update. The state setter starts
 * animations, sounds and effects on each change. Update interpolates moves between nodes, counts
 * swipes while frozen, returns timed states to idle and finishes transformations. Two models, one
 * normal and one strength, are swapped through mode, while _target_mode and _transform_progress
 * carry a pending swap across frames. move_to, get_hurt, start_grapple and the play methods set
 * fields and state, and Update carries the result forward. Start must run first, since it sets
 * _move_progress to 1 so Max begins at rest.
 */
using UnityEngine;

[AddComponentMenu("Max Steel/Combat/combat_max_behavior")]
public class combat_max_behavior : MonoBehaviour {
	
	public max_model_behavior model;
	public max_strength_model_behavior strength_model;
	public steel_blaster_model_behavior steel_blaster_model;
	
	public ParticleSystem transform_vfx;
	public ParticleSystem hurt_vfx;
	public ParticleSystem pulse_vfx;
	
	public GameObject ice_block;
	public ParticleSystem frozen_break_vfx;
	
	public sfx_jukebox_behavior sfx_jukebox;
	public sfx_jukebox_behavior punch_sfx_jukebox;
	public sfx_jukebox_behavior punch_block_sfx_jukebox;
	
	public int current_node;
	
	internal int freeze_strength;
	
	Vector3 target_pos;
	Vector3 previous_pos;
	float _move_progress;
	bool _dodging;
	
	max_combat_state_enum _state;
	max_combat_steel_state_enum _steel_state;
	swipe_direction_enum _last_unfreeze_direction;
	
	max_combat_mode_enum _target_mode;
	float _transform_progress;
	
	public string grapple_loop_anim = "grapple";
	public string grapple_win_anim = "attack";
	public string grapple_lose_anim = "hurt";
	
	
	
	
	/// <summary>
	/// The getter infers the mode from which model is active. The setter shows exactly one of the
	/// two models; values other than normal and strength change nothing.
	/// </summary>
	public max_combat_mode_enum mode
	{
		get
		{
			return strength_model.active ? max_combat_mode_enum.strength : max_combat_mode_enum.normal;
		}
		set
		{
			switch(value)
			{
			case max_combat_mode_enum.normal:
				model.active = true;
				strength_model.active = false;
				break;
			case max_combat_mode_enum.strength:
				model.active = false;
				strength_model.active = true;
				break;
				
			}
		}
	}
	
	/// <summary>
	/// True while a swap is pending or while the visible model still plays its transition
	/// animation. Update checks it so strength mode cannot revert in the middle of a
	/// transformation.
	/// </summary>
	public bool transforming
	{
		get
		{
			if(mode != _target_mode){ return true; }
			if(mode == max_combat_mode_enum.normal && model.playing_trans_animation){ return true; }
			if(mode == max_combat_mode_enum.strength && strength_model.playing_trans_animation){ return true; }
			return false;
		}
	}
	
	/// <summary>
	/// The setter acts only on a real change. It runs its case before storing _state, so code
	/// inside the switch still sees the old state. States with no case here, such as grappling, are
	/// just stored.
	/// </summary>
	public max_combat_state_enum state
	{
		get
		{
			return _state;
		}
		set
		{
			if(_state != value)
			{
				switch(value)
				{
				case max_combat_state_enum.idle:
					model.animation.CrossFade("idle_2");
					steel_state = max_combat_steel_state_enum.chest;
					break;
				case max_combat_state_enum.moving:
					// A move counts as a jump when either end is above the arena floor. With the
					// floor at 0, a move from y 0 to y 2 plays combat_jump, while 0 to 0 plays
					// run. A dodge takes the jump_back branch before either.
					float floor_y = globals.combat_maingame.arena.transform.position.y;
					if(_dodging)
					{
						model.animation.CrossFade("jump_back",0.1f);
						
						sfx_jukebox.play_from_set("SFX_Unit_Max_Foley_Whoosh_Leap");
						sfx_jukebox.play_from_set("SFX_Unit_Max_Foley_Whoosh_Rush_Jump");
					}
					else if(target_pos.y > floor_y || previous_pos.y > floor_y)
					{
						model.animation.CrossFade("combat_jump",0.1f);
						sfx_jukebox.play_from_set("SFX_Unit_Max_Foley_Whoosh_Leap");
						sfx_jukebox.play_from_set("SFX_Unit_Max_Foley_Whoosh_Rush_Jump");
					}
					else
					{
						model.animation.CrossFade("run",0.1f);
						sfx_jukebox.play_from_set("SFX_Unit_Max_Foley_Whoosh_Leap");
						sfx_jukebox.play_from_set("SFX_Unit_Max_Foley_Whoosh_Rush_Jump");
						steel_state = max_combat_steel_state_enum.chest;
					}
					break;
				case max_combat_state_enum.blasting:
					steel_state = max_combat_steel_state_enum.blaster;
					model.animation.CrossFade("steel_blast",0.1f);
					steel_blaster_model.animation.CrossFade("steel_blast",0.1f);
					break;
				case max_combat_state_enum.aiming_turborang:
					steel_state = max_combat_steel_state_enum.blaster;
					model.animation.CrossFade("turborang_hold",0.1f);
					steel_blaster_model.animation.CrossFade("turborang_hold",0.1f);
					break;
				case max_combat_state_enum.throwing_turborang:
					steel_state = max_combat_steel_state_enum.blaster;
					model.animation.CrossFade("throw_turborang",0.1f);
					steel_blaster_model.animation.CrossFade("turborang_attk",0.1f);
					break;
				case max_combat_state_enum.pulse:
					model.animation.CrossFade("pulse",0.1f);
					steel_state = max_combat_steel_state_enum.blaster;
					steel_blaster_model.animation.CrossFade("pulse",0.1f);
					sfx_jukebox.play_from_set("SFX_Unit_Max_Special_Turbo_Pulse");
					globals.sound_master.play("Speech_Max_Turbo_Pulse");
					pulse_vfx.transform.position = transform.position;
					pulse_vfx.gameObject.SetActiveRecursively(true);
					pulse_vfx.Play();
					break;
				case max_combat_state_enum.hurt:
					// moving is still true when the hit lands mid-move, so Max tumbles instead of
					// flinching in place.
					if(moving)
					{
						model.animation.CrossFade("tumble",0.1f);
					}
					else
					{
						// Stopping first makes a repeated hit restart hurt_low from its first
						// frame instead of continuing it.
						model.animation.Stop("hurt_low");
						model.animation.CrossFade("hurt_low",0.1f);
						globals.sound_master.play("Speech_Max_Hit_Reaction");
					}
					steel_state = max_combat_steel_state_enum.chest;
					break;
				case max_combat_state_enum.dying:
					model.play_animation("collapse");
					break;
				case max_combat_state_enum.frozen:
					_last_unfreeze_direction = swipe_direction_enum.none;
					model.play_animation("frozen");
					globals.sound_master.play("SFX_Water_Elementor_Max_Ice_Frozen");
					break;
				}
				_state = value;
			}
		}
	}
	
	/// <summary>
	/// Write-only: shows the steel on the chest, as the blaster model, or not at all. Repeated
	/// values are ignored, so the blaster's idle_2 restarts only when the blaster is newly shown.
	/// </summary>
	public max_combat_steel_state_enum steel_state
	{
		set
		{
			if(_steel_state != value)
			{				
				switch(value)
				{
				case max_combat_steel_state_enum.chest:
					steel_blaster_model.active = false;
					model.chest_steel.SetActiveRecursively(true);
					break;
				case max_combat_steel_state_enum.blaster:
					steel_blaster_model.active = true;
					steel_blaster_model.animation.Play("idle_2");
					model.chest_steel.SetActiveRecursively(false);
					break;
				case max_combat_steel_state_enum.none:
					steel_blaster_model.active = false;
					model.chest_steel.SetActiveRecursively(false);
					break;
				}
				_steel_state = value;
			}
		}
	}
	
	public bool moving
	{
		get
		{
			// _move_progress runs from 0 to 1 during a move and reaches or passes 1 when the move
			// ends.
			return _move_progress < 1.0f;
		}
	}
	
	
	public bool frozen
	{
		get
		{
			if(ice_block){ return ice_block.active; }
			return false;
		}
		set
		{
			// Freezing or thawing a dying Max is ignored, so the collapse is never replaced by
			// frozen or idle.
			if(state == max_combat_state_enum.dying){ return; }
			
			if(ice_block){ ice_block.SetActiveRecursively(value); } else { Debug.LogWarning("frozen called on max with no ice block"); }
			if(frozen_break_vfx && !value){ frozen_break_vfx.Play(); }
			
			if(value){ state = max_combat_state_enum.frozen; } else { state = max_combat_state_enum.idle; }
			
			if(globals.mission_UI){ globals.mission_UI.frozen_swipe_indicator.SetActiveRecursively(value); }
		}
	}
	
	
	void Start()
	{
		_move_progress = 1.0f;
		
		target_pos = transform.position;
		previous_pos = transform.position;
		
		// A pulse_vfx with no parent is replaced by an instantiated copy. The effect is then
		// reparented beside Max, so it stays where the pulse started instead of following him.
		if(!pulse_vfx.transform.parent){ pulse_vfx = Instantiate(pulse_vfx) as ParticleSystem; }
		pulse_vfx.name = "pulse vfx";
		pulse_vfx.transform.parent = transform.parent;
		pulse_vfx.gameObject.SetActiveRecursively(false);
		
		steel_blaster_model.active = false;
		
		if(ice_block){ ice_block.SetActiveRecursively(false); }
		
		mode = max_combat_mode_enum.normal;
		
		model.sfx_jukebox = sfx_jukebox;
	}
	

	public void lookat_ignore_y(Vector3 v)
	{
		transform.LookAt(new Vector3(v.x,transform.position.y,v.z));
	}
	
	public void play_attack(bool blocked, bool finisher)
	{
		if(finisher){
			model.play_random_finisher();
		} else {
			model.play_attack_animation();
		}
		
		if(blocked){
			if(punch_block_sfx_jukebox){
				
				punch_block_sfx_jukebox.play_from_set("SFX_Unit_Max_Foley_Punch_Impact_Blocked");
			}
		} else {
			punch_sfx_jukebox.play_from_set("SFX_Unit_Max_Foley_Punch_Impact");
		}
		
		state = max_combat_state_enum.idle;
	}
	
	
	public void play_quick_blast()
	{
		state = max_combat_state_enum.blasting;
	}
	
	public void play_turbo_pulse()
	{
		state = max_combat_state_enum.pulse;
	}
	
	public void get_hurt(float dmg = 1.0f)
	{
		// A hit always breaks any ice first.
		if(frozen){ frozen = false; }
		
		// An active shield absorbs the whole hit and is used up.
		if(globals.max_shielded)
		{
			globals.max_shielded = false;
			globals.sound_master.play("SFX_Unit_Max_Turbo_Shield_Destroyed");
			globals.mission_UI.play_white_flash();
		}
		else
		{
			// Damage is scaled, divided by the defense value and rounded up. For example, 1 damage
			// at multiplier 1.5 with defense 2 gives 0.75, so 1 HP is lost; any positive hit costs
			// at least 1 HP.
			dmg *= globals.mission_damage_multiplier;
			globals.max_current_hp -= Mathf.CeilToInt(dmg / globals.store_item[store_item_type_enum.defense].total_value);
			globals.reset_goal_progress(goal_type_enum.combat_streak);
			globals.reset_goal_progress(goal_type_enum.coin_streak);
			globals.perfect_run = false;
		}
		
		
		hurt_vfx.Play();
		
		
		// In strength mode a hit only plays the grapple loss and returns to idle. A lethal hit is
		// handled later, when continue_transforming reverts to normal with under 1 HP.
		if(mode == max_combat_mode_enum.strength)
		{
			strength_model.play_animation("idle");
			strength_model.play_animation(grapple_lose_anim);
			globals.mission_UI.sfx_jukebox.play_from_set("SFX_UI_Grapple_Impact_Victory");
			state = max_combat_state_enum.idle;
			return;
		} 
		
		
		if(globals.max_current_hp > 0)
		{
			state = max_combat_state_enum.hurt;
		}else
		{
			state = max_combat_state_enum.dying;
		}
	}
	
	/// <summary>
	/// Ignored while a move is in progress. It only records the endpoints and resets progress.
	/// Update then interpolates and sets state to moving, whose animation choice reads _dodging and
	/// these positions. A dodge keeps the current facing.
	/// </summary>
	public void move_to(combat_node_behavior n, bool dodge = false)
	{
		if(moving){ return; }
		model.animation.Stop();
		
		target_pos = n.transform.position;
		previous_pos = transform.position;
		
		_move_progress = 0.0f;
				
		if(dodge){
			_dodging = true;
		} else {
			_dodging = false;
			lookat_ignore_y(n.transform.position);
		}
		
		current_node = n.number;
	}
	
	
	public void start_grapple(enemy_behavior e)
	{
		lookat_ignore_y(e.transform.position);
		start_transforming(max_combat_mode_enum.strength);
		state = max_combat_state_enum.grappling;
	}
	
	
	public void start_rush_transform()
	{
		model.animation.CrossFade("trans_enter",0.1f);
		globals.sound_master.play("SFX_Max_Turbo_Transform_Short_A");
		globals.sound_master.play("Speech_Max_Turbo_Speed");
		transform_vfx.transform.position = model.transform.position;
		
		transform_vfx.Play();
	}
	
	public void exit_transform()
	{
		transform_vfx.transform.position = model.transform.position;
		transform_vfx.Play();
	}
	
	/// <summary>
	/// Asking for the mode already targeted does nothing, so repeated calls don't restart the
	/// effect. The outgoing model plays trans_enter here, and the swap itself happens later in
	/// continue_transforming.
	/// </summary>
	public void start_transforming(max_combat_mode_enum m)
	{
		if(_target_mode == m){ return; }
		_target_mode = m;
		
		if(m == max_combat_mode_enum.strength)
		{
			model.animation.CrossFade("trans_enter",0.1f);
			globals.sound_master.play("SFX_Max_Turbo_Transform_Short_A");
			globals.sound_master.play("Speech_Max_Turbo_Strength");
			model.play_animation("trans_idle");
			transform_vfx.transform.position = model.transform.position;
		} else {
			strength_model.play_animation("trans_enter");
			globals.sound_master.play("SFX_Max_Turbo_Transform_Short_A");
			strength_model.play_animation("trans_idle");
			transform_vfx.transform.position = strength_model.transform.position;
		}
		
		_transform_progress = 0.0f;
		transform_vfx.Play();
	}
	
	/// <summary>
	/// Called each frame while a swap is pending. It waits MAX_TRANSFORM_DURATION seconds, then
	/// keeps waiting until the outgoing model's trans_enter has stopped, and only then sets mode.
	/// </summary>
	public void continue_transforming()
	{
		if(mode == _target_mode){ return; }
		_transform_progress += Time.deltaTime;
		if(_transform_progress < globals.MAX_TRANSFORM_DURATION){ return; }
		
		if(_target_mode == max_combat_mode_enum.strength)
		{
			
			if(!model.animation.IsPlaying("trans_enter"))
			{
				mode = _target_mode;
				
				strength_model.play_animation("trans_idle");
				strength_model.play_animation(grapple_loop_anim);
				globals.mission_UI.play_white_flash();
				transform_vfx.transform.position = strength_model.transform.position;
				
			}
		} else {
			if(!strength_model.animation.IsPlaying("trans_enter"))
			{
				mode = _target_mode;
				
				// This is where a lethal hit taken in strength mode finally sends Max to dying.
				if(globals.max_current_hp < 1)
				{
					state = max_combat_state_enum.dying;
				} else {
					model.animation.Play("trans_idle");
					model.animation.CrossFade("idle_2");
				}
				globals.mission_UI.play_white_flash();
				transform_vfx.transform.position = model.transform.position;
			}
		}
	}
	
	/// <summary>
	/// Looks at every living, non-obstruction enemy in turn, so the one last in the list ends up
	/// faced.
	/// </summary>
	void face_random_enemy()
	{
		foreach(enemy_behavior e in globals.combat_maingame.enemy)
		{
			if(e && e.active && e.state != enemy_state_enum.dying && !e.has_special_attribute(enemy_special_attribute_enum.is_obstruction))
			{
				lookat_ignore_y(e.transform.position);
			}
		}
	}
	
	/// <summary>
	/// Only alternating left and right swipes chip the ice. The direction is read every frame, and
	/// a repeat of the last direction is ignored. With freeze_strength 3, swiping left, right, left
	/// leaves 2, then 1, then 0, which breaks the ice. Freezing resets the last direction to none,
	/// so the first swipe counts.
	/// </summary>
	void unfreeze_check()
	{
		swipe_direction_enum d = globals.mission_UI.swipe_catcher.direction;
		if(d == swipe_direction_enum.left || d == swipe_direction_enum.right)
		{
			if(d != _last_unfreeze_direction)
			{
				freeze_strength--;
				if(freeze_strength > 0)
				{
					model.stop_animation("ice chip");
                	model.play_animation("ice chip");
					globals.sound_master.play("SFX_Water_Elementor_Max_Ice_Breaking");
				} else {
					model.play_animation("ice break");
					globals.sound_master.play("SFX_Water_Elementor_Max_Ice_Break");
					frozen = false;
				}
			}
			_last_unfreeze_direction = d;
		}
	}
	
	void Update()
	{
		
		// Frozen takes priority over movement, so a freeze halts interpolation until Max thaws.
		if(state == max_combat_state_enum.frozen)
		{
			unfreeze_check();
		}
		else if(_move_progress < 1.0f && state != max_combat_state_enum.dying)
		{
			// MAX_MOVE_SPEED acts as the move's duration in seconds: at 0.5, progress gains 2 per
			// second. Vector3.Lerp clamps its factor, so overshooting 1 still lands exactly on
			// target_pos.
			_move_progress += Time.deltaTime/globals.MAX_MOVE_SPEED;
			transform.position = Vector3.Lerp(previous_pos,target_pos,_move_progress);
			// Assigned every frame, but the setter acts only the first time.
			state = max_combat_state_enum.moving;
		}
		else
		{
			// Reached once no move is running. Timed states return to idle when their animation or
			// effect ends.
			switch(_state)
			{
				
				
			case max_combat_state_enum.moving:
				state = max_combat_state_enum.idle;
				
				// Max turns toward an enemy only if none stands on the node he arrived at.
				if(!globals.combat_maingame.enemy_on_node(current_node))
				{
					face_random_enemy();
				}
				break;
				
			case max_combat_state_enum.blasting:
				if(!model.animation.IsPlaying("steel_blast"))
				{
					state = max_combat_state_enum.idle;
				}
				break;
			case max_combat_state_enum.throwing_turborang:
				if(!model.animation.IsPlaying("throw_turborang"))
				{
					state = max_combat_state_enum.idle;
				}
				break;
			case max_combat_state_enum.pulse:
				if(!pulse_vfx || !pulse_vfx.isPlaying)
				{
					state = max_combat_state_enum.idle;
					pulse_vfx.gameObject.SetActiveRecursively(false);
				}
				break;
			case max_combat_state_enum.hurt:
				if(!model.playing_hurt_animation)
				{
					state = max_combat_state_enum.idle;
				}
				break;
				
			}
		}
		
		// Strength mode reverts to normal by itself once Max is idle and the strength model
		// reports idling, but not during a transformation.
		if(mode == max_combat_mode_enum.strength && !transforming)
		{
			if(_state == max_combat_state_enum.idle && strength_model.idling())
			{
				start_transforming(max_combat_mode_enum.normal);
			}
			if(strength_model.watch_me){ strength_model.update_watcher(); }
		}
		
		if(mode != _target_mode)
		{
			continue_transforming();
		}
		
	}
}
