/*
 * An enemy whose behaviour is a chain of actions. Assigning current_action plays that action's
 * animation and copies its state, shield and node flags. Each frame, Update dispatches on that
 * state and calls update_current_action, which moves to the next named action when a one-shot clip
 * ends or a looping action's duration runs out. Damage enters through get_hurt: resolve_damage
 * picks a hit reaction or dying_action, then retaliation_check and grapple_check may override the
 * action. Attacks hurt max only when he stands on the node being hit. After die, Update destroys
 * the object once the model is hidden and the death effect has finished.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Max Steel/Combat/enemy_behavior")]
public class enemy_behavior : MonoBehaviour
{
	/// <summary>
	/// Clip names picked at random on a non-lethal hit; while any of them is playing, the hurt
	/// state is held, and after that Update switches to stunned_action.
	/// </summary>
	public string[] hurt_animation = new string[] {"impact_hi", "impact_lo"};
   public enemy_model_behavior model;
	
	public ParticleSystem   death_vfx;
   public ParticleSystem   hurt_vfx;
	public ParticleSystem	stunned_vfx;
	
   public GameObject		shield_vfx;
	
   public button_behavior button;
	
   /// <summary>
   /// Index of the combat node this enemy occupies, compared against max.current_node; multishot
   /// and self_starter placement treat negative values as no node.
   /// </summary>
   public int node = -1;
   /// <summary>
   /// Lowered by get_hurt; at 0 or below resolve_damage switches to dying_action, unless
   /// strength_kill_only clamps it back to 1.
   /// </summary>
   public int hp = 10;
   /// <summary>
   /// Added to mission_score on a kill; when 0 or less, get_hurt awards no per-punch score.
   /// </summary>
   public int points = 100;
	
   public Transform		gunpoint;
	
	/// <summary>
	/// spawn forces dying_action and stunned_action to carry the dying and stunned states, since
	/// Update and invulnerable key off those states.
	/// </summary>
	public enemy_action_class spawn_action;
	public enemy_action_class default_action;   
	public enemy_action_class stunned_action;
	public enemy_action_class dying_action;

	/// <summary>
	/// Searched by name in set_current_action_by_name; the first match wins, and an unknown name
	/// leaves the current action unchanged.
	/// </summary>
	public List<enemy_action_class> action;
	/// <summary>
	/// Each entry fires once (done flag) when hp falls to its threshold while max shares this node.
	/// </summary>
	public List<retaliation_class>	retaliation;

	[HideInInspector] public bool disable_node;
	
	public enemy_special_attribute_enum[] special_attributes;

	public sfx_jukebox_behavior sfx_jukebox;
	
	public bool debug_actions = false;	// enable this in the inspector for specific enemies
	/// <summary>
	/// Normally copied from each action as it becomes current; resolve_damage and die also write it
	/// directly.
	/// </summary>
	private enemy_state_enum	_state;
	
	/// <summary>
	/// Captured by retarget and reused by shoot and hit_target_node, so it only changes when
	/// retarget runs again.
	/// </summary>
	private int _target_node;
	
	private enemy_action_class	_current_action;
	/// <summary>
	/// Seconds left on the current action; only counted down for actions whose clip is not
	/// WrapMode.Once.
	/// </summary>
	private float 				_current_action_duration;
	
	/// <summary>
	/// Target yaw in degrees that update_rotation eases towards; _drot is the SmoothDampAngle
	/// velocity carried between frames.
	/// </summary>
	private float _target_rot;
	private float _drot;
	
   
	private enemy_grapple_behavior _grapple;
	
	public enemy_state_enum state
	{
		get { return _state; }
	}
	
	public bool active
	{
	   get { return model.gameObject.active && _state != enemy_state_enum.inactive && _state != enemy_state_enum.dead; }
	}
	
	public enemy_grapple_behavior grapple
	{
		get
		{
         // Looked up on first use and cached.
         if (!_grapple)
            _grapple = GetComponent<enemy_grapple_behavior>();
         return _grapple;
      }
   }   

	
	public enemy_action_class current_action
	{
		get { return _current_action; }
		set 
		{
			// A looping clip of the outgoing action is stopped; a Once clip is left to finish on
			// its own.
			if (_current_action != null && _current_action != value )
			{
				if (model.animation[_current_action.animation].wrapMode != WrapMode.Once)
					model.stop_animation(_current_action.animation);

			}
			
			// If the action's clip is missing from the model, default_action is used in its place.
			if (model.animation[value.animation] == null)
			{
				Debug.LogWarning("Danger! Animation " + value.animation + " referenced by action " + value.name + " does not exist on this enemy's model!\nFalling back to default action. " + globals.full_path(transform));
				value = default_action;
			}
			
			
			
			_current_action = value;
			// Restarts the countdown that update_current_action decrements.
			_current_action_duration = value.duration;
			
			// An anim_speed of 0 or less leaves the clip's current speed untouched.
			if (value.anim_speed > 0)
			{
				model.animation[value.animation].speed = value.anim_speed;
			}
			
			model.play_animation(value.animation);
			
			disable_node = value.disable_node;
			
			// The shield effect is shown exactly while the new action disables the node.
			if (shield_vfx)
				shield_vfx.SetActiveRecursively(disable_node);
			
			_state = value.state;
			
			if (value.state == enemy_state_enum.attacking)
				retarget();  // do this early so that we shoot directly at our target
			
			if (value.start_sfx_set != string.Empty)
			{
			   sfx_jukebox.play_from_set(value.start_sfx_set);
			}
			
			
			if (debug_actions) Debug.Log(gameObject.name + ": current_action set to: " + value.name);
		}
	}
	
		
	private combat_maingame_behavior maingame
	{
		get
		{
		   return globals.combat_maingame;
		}
	}
	
	
	void Start()
	{
      if (hurt_vfx)
      {
         hurt_vfx.gameObject.SetActiveRecursively(false);
         hurt_vfx.Clear();
      }
   }
	
	public bool has_special_attribute(enemy_special_attribute_enum a)
	{
		// An empty array returns false; otherwise every entry is scanned for a match.
		if (special_attributes.Length < 1) return false;
		
		bool r = false;
		for (int i = 0; i < special_attributes.Length; i++)
			if (special_attributes[i] == a) r = true;
		return r;
	}
	
	
	public void spawn(Vector3 lookat, bool prespawn = false)
	{
	   gameObject.SetActiveRecursively(true);
	   
	   lookat_ignore_y(lookat, true);
	   
	   // Forces the dying and stunned actions to carry their matching states, logging when a value
	   // had to be overwritten.
	   if (dying_action.state != enemy_state_enum.dying)
	   {
	   	dying_action.state = enemy_state_enum.dying;
	   	Debug.LogWarning(name + " dying action state changed to dying");
	   }
	   if (stunned_action.state != enemy_state_enum.stunned)
	   {
	   	stunned_action.state = enemy_state_enum.stunned;
	   	Debug.LogWarning(name + " stunned action state changed to stunned");
	   }
	   
		// A prespawn skips the spawn action and starts directly on the action that spawn_action
		// hands over to.
		if (prespawn)
		{
			set_current_action_by_name(spawn_action.get_next_action());
		}
		else
			current_action = spawn_action;		
	}
	
	public void die()
	{
      // Unless leave_corpse is set, hiding the model lets Update destroy the object later, once
      // death_vfx stops.
      if (!has_special_attribute(enemy_special_attribute_enum.leave_corpse))
		   model.gameObject.SetActiveRecursively(false);
		_state = enemy_state_enum.dead;
      if (button)
         button.active = false;
      
      if (death_vfx)
      {
         death_vfx.gameObject.SetActiveRecursively(true);
         death_vfx.Play();
      }

      // clear_enemies_on_death takes precedence; clear_spawn_list_on_death applies only when it is
      // absent.
      if (has_special_attribute(enemy_special_attribute_enum.clear_enemies_on_death))
      {
      	globals.combat_maingame.clear_all_enemies();
      }
      else if (has_special_attribute(enemy_special_attribute_enum.clear_spawn_list_on_death))
      {
      	globals.combat_maingame.spawn_list.Clear();
      }
	}
	
	public void retaliation_check()
	{
		// Retaliation only happens while max is on this enemy's node.
		if (globals.combat_maingame.max.current_node != node) return;
		
		// t holds the previous matched threshold; a match replaces the action only if its
		// threshold is lower. Example thresholds 5, 2, 3 all crossed: 5 sets, 2 sets, 3 is marked
		// done without setting, so the threshold-2 action remains.
		int t = -1;
		for (int i = 0; i < retaliation.Count; i++)
		{
			if (!retaliation[i].done && hp <= retaliation[i].threshold)
			{
				retaliation[i].done = true;
            if (t < 0 || retaliation[i].threshold < t)
            {
				   set_current_action_by_name(retaliation[i].action);
            }
            t = retaliation[i].threshold;
			}
		}
	}
	
	
	public void grapple_check()
	{
		// Only a non-lethal hit, which resolve_damage turns into the hurt state, can open a
		// grapple.
		if (_state != enemy_state_enum.hurt)
			return;
		
		if (globals.combat_maingame.grapple_available(node) && grapple && !grapple.done && hp <= grapple.threshold)
		{
			grapple.done = true;
				
			
			
			set_current_action_by_name(grapple.start_action);
			globals.mission_UI.sfx_jukebox.play_from_set("SFX_UI_Grapple_Alert");
		}
	}
	
	public void win_grapple()
	{
		// Crossfades to the default clip before the win action starts.
		model.animation.CrossFade(default_action.animation);
      set_current_action_by_name(grapple.win_action);
	}
	
	public void start_grapple()
	{
		// The grappling action is excluded from the duration countdown in update_current_action,
		// so it lasts until win_grapple or another call replaces it.
		lookat_ignore_y(globals.combat_maingame.max.transform.position, true);
      set_current_action_by_name(grapple.grappling_action);
      globals.mission_UI.strength_challenge_panel.difficulty = grapple.difficulty;
      globals.mission_UI.strength_challenge_panel.time_limit = grapple.time_limit;
      globals.mission_UI.strength_challenge_panel.reset();
      
      globals.mission_UI.sfx_jukebox.play_from_set("SFX_UI_Grapple_Enter");
      globals.mission_UI.sfx_jukebox.play_from_set("SFX_UI_Grapple_Timer");
	}
	
	public bool invulnerable()
	{
		if (_state == enemy_state_enum.grapple_ready) return true;
		if (_state == enemy_state_enum.dying) return true;
		if (_current_action != null) return _current_action.invulnerable;
		return false;
	}
	
	
	bool playing_hit_reaction()
	{
		// True as soon as any listed hurt clip is playing.
		if (hurt_animation.Length < 1) return false;

		for (int i = 0; i < hurt_animation.Length; i++)
			if (model.animation.IsPlaying(hurt_animation[i])) return true;
		
		return false;
	}
	
	public void instant_death()
	{
		// A boss goes through dying_action instead of being removed at once; the score, sounds and
		// kill count below apply either way.
		if (has_special_attribute(enemy_special_attribute_enum.boss))
		{
			current_action = dying_action;
		}
		else
			die();
		globals.mission_UI.sfx_jukebox.play_from_set("SFX_UI_Score_Enemy_Defeated");
		globals.sound_master.play("SFX_Object_Rush_Wall_High_Destroyed");
		globals.sound_master.play("SFX_Object_General_Destroyed");
		globals.mission_score += points;
     	globals.increment_total_kills();
	}
	
	void resolve_damage()   // sets the current action and state based on hp
	{
		// Without max in strength mode, such an enemy cannot drop below 1 hp, and its grapple is
		// re-armed so grapple_check can trigger it again.
		if (hp < 1 && has_special_attribute(enemy_special_attribute_enum.strength_kill_only))
		{
			if (globals.combat_maingame.max.mode != max_combat_mode_enum.strength)
			{
				hp = 1;
				if (grapple)
					grapple.done = false;
				else
					Debug.LogWarning("strength kill only enemy has no grapple! " + globals.full_path(transform));
			}
		}
   	if (hp > 0)
   	{
			if (hurt_animation.Length > 0)
			{
				// Integer Random.Range excludes its upper bound, so any index can be picked; Stop
				// first so the same clip restarts from the beginning.
				string h = hurt_animation[UnityEngine.Random.Range(0, hurt_animation.Length)];
				model.animation.Stop(h);
				model.play_animation(h);
			} 
			if (globals.mission_UI) globals.mission_UI.sfx_jukebox.play_by_name("SFX_UI_Enemy Destroyed_Notify_2");
			_state = enemy_state_enum.hurt;
		
		}
   	else
   	{
      	// A lethal hit starts dying_action and awards points, sounds and a kill.
      	current_action = dying_action;
      	
      	if (globals.mission_UI) globals.mission_UI.sfx_jukebox.play_from_set("SFX_UI_Score_Enemy_Defeated");
		globals.sound_master.play("SFX_Object_Rush_Wall_High_Destroyed");
		globals.sound_master.play("SFX_Object_General_Destroyed");
		globals.mission_score += points;
		globals.increment_total_kills();
      }   	   	
	}
	

	
   /// <summary>
   /// Score per hit is POINTS_PER_PUNCH times dmg, e.g. dmg 2 scores twice the constant.
   /// </summary>
   public void get_hurt(int dmg = 1)
   {
      if (!invulnerable())
      {
         hp -= dmg;
         if (points > 0)
						globals.mission_score += globals.POINTS_PER_PUNCH * dmg;
			
			if (hurt_vfx)
			{
			   hurt_vfx.gameObject.SetActiveRecursively(true);
				hurt_vfx.Play();
			}
			
			
			resolve_damage();  // sets state based on hp, etc...
			
      }
      
      // Runs even when the hit was blocked as invulnerable, so retaliation and grapple can still
      // trigger; skipped once dying.
      if (_state != enemy_state_enum.dying)
      {
	      retaliation_check();
	      grapple_check();
      }
   
	}
	
	public void set_current_action_by_name(string n)
	{
		// null, empty and "default" select default_action, and "stunned" selects stunned_action;
		// any other name is looked up in action.
		if (n == null || n == string.Empty || n == "default")
		{
			current_action = default_action;
			return;
		}
		if (n == "stunned")
		{
			current_action = stunned_action;
         return;
      }
		for (int i = 0; i < action.Count; i++)
		{
         if (action[i].name == n)
         {
         	current_action = action[i];
         	return;
         }
      }
	}
	
	public string get_current_action_name()
	{
		return current_action.name;
	}
	
	public float current_action_duration_progress()
	{
		// Progress is the fraction of duration elapsed, e.g. duration 2 with 0.5 left gives 0.75;
		// a zero duration reports 1.
		if (_current_action.duration == 0) return 1.0f;
		return (1.0f - _current_action_duration / _current_action.duration);
	}
	
   public void retarget()
   {
      _target_node = globals.combat_maingame.max.current_node;
      lookat_ignore_y(globals.combat_maingame.node[_target_node].transform.position);
   }
   
   public void fire_bullet(bullet_behavior b, int to)
   {
      // Vertical bullets fall from 20 units above the target node; suck bullets start just above
      // max and travel to this enemy's own node; others leave from gunpoint.
      if (b.trajectory == bullet_trajectory_enum.vertical)
      {
	      Vector3 from = maingame.node[to].transform.position + new Vector3(0,20,0);
	      maingame.new_bullet(b, from, to);
      }
      else if (b.trajectory == bullet_trajectory_enum.suck)
      {
      	maingame.new_bullet(b, maingame.max.transform.position + new Vector3(0,1,0), node);
      }
      else
      {
			maingame.new_bullet(b, gunpoint.position , to);
      }
   }
   
   
   public void shoot()
   {
   	// Without an action, shooting only installs default_action.
   	if (_current_action == null)
   	{
   		current_action = default_action;
   		return;
   	}
   	
      if (!globals.combat_maingame.shooting_allowed() || !_current_action.spawn) return;
         

      if (_current_action.spawn.GetComponent<bullet_behavior>())
      {
   		// get basic bullet prefab info
			bullet_behavior b = _current_action.spawn.GetComponent<bullet_behavior>();
         
         // When max stands still on this enemy's node, the bullet's damage is applied directly and
         // no projectile is created.
         if (node == globals.combat_maingame.max.current_node && !globals.combat_maingame.max.moving)
         {
				globals.combat_maingame.max.sfx_jukebox.play_from_set("SFX_Unit_Max_Hit_By_Elemental");
         	globals.combat_maingame.max.get_hurt(b.damage);
         }
         else
         {
            fire_bullet(b,  _target_node);
         }
      }
   	else if (_current_action.spawn.GetComponent<combat_explosion_behavior>())
		{
			combat_explosion_behavior e = _current_action.spawn.GetComponent<combat_explosion_behavior>();
			globals.combat_maingame.new_explosion(e, node, true);
		}
		else
		{
			// A prefab that is neither bullet nor explosion is queued and spawned immediately.
			globals.combat_maingame.spawn_list.Add(_current_action.spawn);
			globals.combat_maingame.spawn_now();
      }
	}
	
	public void multishot(int s) // must have attached a bullet to the current action!
	{
		// spawn s shots, lazily. bullets may hit max's node, reducing the number that actually get through.
		if (_current_action.spawn == null ||  _current_action.spawn.GetComponent<bullet_behavior>() == null)
		{
			Debug.LogWarning("multishot called without bullet");
			return;
		}
			
		bullet_behavior b = _current_action.spawn.GetComponent<bullet_behavior>();
		
		// Example: five nodes, s = 4, node 2 — one bullet each to the four other nodes.
		if (s >= maingame.node.Count-1 && node >= 0)	// s >= nodecount-1, so we get to hit all but our own node once, reproducing a single shot
		{
			for (int i = 0; i < maingame.node.Count; i++)
				if (maingame.node[i].number != node) fire_bullet(b, maingame.node[i].number);
		}
		else
		{
			// Otherwise up to s distinct random nodes are picked, one per node at most. When node is
			// -1, nothing stops the own node being chosen.
			bool[] t = new bool[maingame.node.Count];	// have we spawned a bullet targeted at this node yet?
			
			if (node >= 0) t[node] = true; // no bullets targeted at our own node, ever!

			// At most one bullet per node, so s is capped by the node count.
			for (int i = 0; i < s && i < t.Length; i++)
			{
				int next = node;
				// Starting next at node forces a random roll when node is -1, and the loop
				// re-rolls until it hits a node not yet targeted.
				while (next < 0 || t[next])	// pick an untargeted node- might include our own!
					next = UnityEngine.Random.Range(0, t.Length);
			
				fire_bullet(b, next);
				t[next] = true;
			}
		}
	}
	
	// use for cone/beam style attacks without bullets
	public void close_hit(int dmg = 1)
	{
		if (node == globals.combat_maingame.max.current_node && !globals.combat_maingame.max.moving)
      { 
      	globals.combat_maingame.max.get_hurt(dmg);
			globals.combat_maingame.max.sfx_jukebox.play_from_set("SFX_Unit_Max_Hit_By_Elemental");
      }
	}
	
	public void knock_back(int dmg = 1)
	{
		if (node == globals.combat_maingame.max.current_node && !globals.combat_maingame.max.moving)
		{
			globals.combat_maingame.max.get_hurt(dmg);
			if (globals.combat_maingame.max.state != max_combat_state_enum.dying)  // slight hack so death animation can be seen when hurt by a shockwave knockback and not get overwritten
				globals.combat_maingame.knock_back_max();
			globals.combat_maingame.max.sfx_jukebox.play_from_set("SFX_Unit_Max_Hit_By_Elemental");
		}
	}
	
	
	// use for cone/beam style attacks without bullets, hit the node we're targeting- must call retarget() to refresh
	public void hit_target_node(int dmg = 1)
	{
		// Unlike close_hit, this ignores whether max is moving.
		if (_target_node == globals.combat_maingame.max.current_node)
		{
			globals.combat_maingame.max.get_hurt(dmg);
			globals.combat_maingame.max.sfx_jukebox.play_from_set("SFX_Unit_Max_Hit_By_Elemental");
		}
	}

   
	/// <summary>
	/// Only sets the target yaw; update_rotation applies it while idle or attacking.
	/// </summary>
	public void face_camera(float offset)
	{
      // Rotate character to face the camera...
      _target_rot = globals.get_y_angle(transform.position, globals.mission_camera.transform.position) + offset;
	}
	
	public void set_rotation(float r)
	{
		// The angle is taken relative to the parent's yaw.
		_target_rot = r + transform.parent.eulerAngles.y;
	}
	
	void lookat_ignore_y(Vector3 v, bool instant = false)
	{
		if (has_special_attribute(enemy_special_attribute_enum.lock_rotation))
		   return;
		
		_target_rot = globals.get_y_angle(transform.position, v);
		
		// instant snaps the yaw immediately instead of waiting for update_rotation to ease there.
		if (instant)
			transform.eulerAngles = new Vector3(0, _target_rot, 0);
	}
	
	void update_rotation()
	{   
		if (has_special_attribute(enemy_special_attribute_enum.lock_rotation))
			return;

		// Eases towards the target yaw with a smoothing time of about a quarter second.
		float r = Mathf.SmoothDampAngle(transform.eulerAngles.y, _target_rot, ref _drot, 0.25f);
		transform.eulerAngles = new Vector3(0,r,0);
	}
 

	void update_current_action()
	{
		if (_current_action == null)
		{
			current_action = default_action;
			return;
			
		}
		
		// A Once clip ends the action when it stops playing; other actions end when the countdown
		// drops below zero, except the grappling action, which waits.
		if (model.animation[_current_action.animation].wrapMode == WrapMode.Once)
		{
			if (!model.animation.IsPlaying(_current_action.animation))
				set_current_action_by_name(_current_action.get_next_action());	
		}
		else if (!grapple || current_action.name != grapple.grappling_action)
		{
			_current_action_duration -= Time.deltaTime;
			if (_current_action_duration < 0)
				set_current_action_by_name(_current_action.get_next_action());
		}
	}


	void Update() 
	{
		// A self_starter enemy registers itself with maingame, starts its spawn action and moves
		// to its node's enemy position.
		if (_current_action == null && has_special_attribute(enemy_special_attribute_enum.self_starter))
		{
			if (globals.combat_maingame.enemy.IndexOf(this) < 0) globals.combat_maingame.enemy.Add(this);
			current_action = spawn_action;
			
			if (node >= 0)
				transform.position = globals.combat_maingame.node[node].enemy_pos.transform.position;
		}
		
   	switch (_state)
   	{
      	case enemy_state_enum.hurt:      		
					if (!playing_hit_reaction() )
					{
						current_action = stunned_action;
					}
					break;
			case enemy_state_enum.grapple_ready:
				
				lookat_ignore_y(globals.combat_maingame.max.transform.position, true);
				
				// Faces max every frame; the action only advances while max is not grappling.
				if (globals.combat_maingame.max.state != max_combat_state_enum.grappling) update_current_action();
				
				break;
         case enemy_state_enum.attacking:

            update_rotation();
            // Attacking and idle actions freeze while shooting is not allowed.
            if (maingame.shooting_allowed()) update_current_action();
               
            break;
            
         case enemy_state_enum.idle:
            lookat_ignore_y(globals.combat_maingame.max.transform.position);
            update_rotation();
            if (maingame.shooting_allowed()) update_current_action();
            
            break;
            
         case enemy_state_enum.spawning:
         	
            update_current_action();
            break;
            
         case enemy_state_enum.grappling:
            update_current_action();
         	break;
            
         case enemy_state_enum.stunned:

               update_current_action();
            break;

         case enemy_state_enum.dead:
				// The object is destroyed only after the model is hidden and any death effect has
				// finished; a leave_corpse enemy keeps its model active, so it stays.
				if (!model.gameObject.active)
				{
					if (!death_vfx || !death_vfx.IsAlive())
						Destroy(gameObject);
				}
            break;
	}
	
	if (stunned_vfx)
	{
		// The stun effect runs throughout the stunned and dying states and is stopped in all
		// others.
		if (_state == enemy_state_enum.stunned || _state == enemy_state_enum.dying)
		{
			if (!stunned_vfx.isPlaying)
				stunned_vfx.Play();
		}
		else if (stunned_vfx.isPlaying) stunned_vfx.Stop();
	}
   
   
   }

}
