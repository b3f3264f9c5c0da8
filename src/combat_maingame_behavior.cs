/*
 * Runs one combat arena section: it spawns enemies, pickups and bullets onto numbered nodes, moves
 * max between nodes on taps, and resolves melee, turbo moves and grapple challenges until the
 * section is won or lost. Update drives a state machine (start, running, paused, win, lose,
 * loading_next), and while running, main_loop first feeds spawn_check, then chooses the UI mode
 * from win, death or grapple conditions, then polls input and auto-attacks. The enemy, pickup,
 * bullet and explosion lists are shared by all the queries, and node_is_clear, enemy_on_node and
 * enemies_remaining read them to decide spawning, movement and victory. Start must run first,
 * because it creates those lists and numbers the nodes that every other method indexes by.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Max Steel/Combat/combat_maingame_behavior")]
public class combat_maingame_behavior : mission_section_behavior
{
	/// <summary>
	/// Node indices in max.current_node match positions in the node list, because Start writes each
	/// node's number from its list index.
	/// </summary>
	public combat_max_behavior		max;
	public solo_steel_behavior		solo_steel;
	public turborang_behavior		turborang;
	public GameObject				arena;
	/// <summary>
	/// When true, enemies_active adds every bullet in the list to the count that
	/// maximum_enemy_count caps.
	/// </summary>
	public bool						count_bullets_as_enemy;
	private combat_UI_mode_enum		_UI_mode = combat_UI_mode_enum.normal;
	/// <summary>
	/// The early return on an unchanged value matters: main_loop assigns this every frame, and
	/// without it strength_init_progress and the panels would be reset each frame, so the swipe
	/// sequence could never advance.
	/// </summary>
	public combat_UI_mode_enum		UI_mode { get { return _UI_mode; }
		set {
			if(_UI_mode == value) return;
			
			// Leaving normal mode hides every floor reticule and bullet button, so taps can't move
			// max or shoot while another mode owns the screen.
			if(value != combat_UI_mode_enum.normal){
				for(int i = 0; i < node.Count; i++){
					node[i].reticule.mode = combat_reticule_mode_enum.inactive;
				}
				for(int i = 0; i < bullet.Count; i++){
					if(bullet[i].button){
						bullet[i].button.active = false;
					}
				}
			}
			
			if(value == combat_UI_mode_enum.strength_init){
				strength_init_progress = 0;
				globals.mission_UI.swap_init_panel.show_M_part(0);
				globals.mission_UI.swipe_catcher.reset();
			} else if(value == combat_UI_mode_enum.strength){
				globals.mission_UI.strength_challenge_panel.active = true;
				globals.mission_UI.strength_challenge_panel.reset();
			} else {
				globals.mission_UI.swap_init_panel.hide();
				globals.mission_UI.strength_challenge_panel.active = false;
			}
			
			globals.mission_UI.hide_progress_bar();
			_UI_mode = value;
		}
	}
	public List<combat_node_behavior>	node;
	public combat_node_behavior			enter_node;
	public combat_node_behavior			exit_node;
	[HideInInspector] public List<enemy_behavior> enemy;
	[HideInInspector] public List<pickup_behavior> pickup;
	
	public List<GameObject>			spawn_list;
	/// <summary>
	/// A value of zero or below means no cap, because spawn_check only applies the limit when this
	/// is greater than zero.
	/// </summary>
	public   int					maximum_enemy_count = -1;
	/// <summary>
	/// When false, enemies with the is_obstruction attribute don't count toward
	/// maximum_enemy_count.
	/// </summary>
	public   bool					count_obstructions_as_enemy = true;
	internal List<bullet_behavior>	bullet;
	internal List<combat_explosion_behavior>					explosion;
	public TweenScale				stretch_bullet_prefab;
	public combat_reticule_behavior	floor_reticule_prefab;
	public button_behavior			bullet_reticule_prefab;
	/// <summary>
	/// Entries added by QueueSpawn take priority over spawn_list in spawn_check, but they are only
	/// tried while spawn_list still holds entries.
	/// </summary>
	[HideInInspector] public List<queued_spawn_class> spawn_queue;
	[HideInInspector] public List<touchable_pickup_behavior> touchables;
	float	spawn_countdown;
	/// <summary>
	/// When true, the node max stands on counts as occupied for spawning.
	/// </summary>
	public	 bool max_blocks_node = true;
	public	 float spawn_frequency = 0.5f;
	
	private	 float 	_max_attack_countdown;
	/// <summary>
	/// Recorded once in Start as the denominator for update_section_progress; entries removed later
	/// from spawn_list don't change it.
	/// </summary>
	private	 float 	_spawn_list_starting_size;
	/// <summary>
	/// Round-robin cursor into node: with four nodes, spawn attempts check 0, 1, 2, 3, 0, and so
	/// on, advancing even when the checked node is blocked.
	/// </summary>
	private	 int	_next_spawn_node;
	public	 bool	running { get { return _state == section_state_enum.running; }}
	
	/// <summary>
	/// Counts correct swipes in the strength_init sequence; it runs from 0 to 4, and 4 or more
	/// starts the grapple.
	/// </summary>
	private int		strength_init_progress;
	/// <summary>
	/// The enemy whose button is being held toward a turborang throw, with the real time the hold
	/// began; it is cleared when that button is released.
	/// </summary>
	private enemy_behavior _held_enemy;
	private float	_enemy_held_start_time;
	private bool	_turboranged;
	
	void Start()
	{
		globals.combat_maingame = this;
		start_section();
		if(exit_node)
		{
			globals.next_section_pos = exit_node.transform.position;
			globals.next_section_rot = exit_node.transform.eulerAngles.y;
		}
		
		_spawn_list_starting_size = spawn_list.Count;
		_next_spawn_node = 0;
		
		// The lists are created here, so no spawn, query or input handler may run before Start.
		enemy = new List<enemy_behavior>();
		pickup = new List<pickup_behavior>();
		bullet = new List<bullet_behavior>();
		explosion = new List<combat_explosion_behavior>();
		spawn_queue = new List<queued_spawn_class>();
		
		reticule_holder = new GameObject("reticule holder");
		reticule_holder.transform.parent = globals.mission_UI.reticule_panel.transform;
		reticule_holder.transform.localScale = Vector3.one;
		reticule_holder.transform.localPosition = Vector3.zero;
		reticule_holder.transform.localRotation = Quaternion.identity;
		
		// Numbers are assigned before prespawns in the same pass, because spawn copies n.number
		// into the enemy or pickup.
		for(int i = 0; i < node.Count; i++){
			node[i].number = i;
			combat_reticule_behavior reticule_instance = Object.Instantiate(floor_reticule_prefab) as combat_reticule_behavior;
			reticule_instance.transform.parent = node[i].transform;
			reticule_instance.transform.localPosition = Vector3.zero;
			reticule_instance.node = node[i];
			if(node[i].start_disabled){
				reticule_instance.mode = combat_reticule_mode_enum.inactive;
			} else {
				reticule_instance.mode = combat_reticule_mode_enum.empty;
			}
			node[i].reticule = reticule_instance;
			
			if(node[i].prespawn){
				spawn(node[i], node[i].prespawn, true);
			}
		}
		
		if(enter_node){
			// Number -1 matches no list index, so the entry and exit nodes never compare equal to
			// max.current_node or to an enemy's node.
			enter_node.number = -1;
			max.transform.position = enter_node.transform.position;
			// With an entry node, max starts there and walks to node 0; without one, max is placed
			// straight on node 0.
			max.move_to(node[0],false);
		} else {
			max.transform.position = node[0].transform.position;
			max.current_node = 0;
		}
		if(exit_node){
			exit_node.number = -1;
		}
		
		max.exit_transform();
		globals.mission_UI.play_white_flash();
		
		globals.mission_UI.crosspad_active = false;
		globals.section_progress = 0f;
		
		// The field starts as normal, so this assignment goes through the setter, which hides all
		// reticules and the grapple panels until main_loop picks a mode.
		UI_mode = combat_UI_mode_enum.none;
	}
	
	
	/// <summary>
	/// Taps only move max while the section is running and max is idle, hurt or pulsing. The second
	/// move_to argument is true only when leaving a node with an enemy for a node without one, and
	/// zeroing the countdown lets auto_attack_check strike on the first frame it runs after the
	/// move.
	/// </summary>
	public void node_clicked(combat_node_behavior n)
	{
		if(max.moving || _state != section_state_enum.running) return;
		if(max.state != max_combat_state_enum.idle && max.state != max_combat_state_enum.hurt && max.state != max_combat_state_enum.pulse) return;
		if(max.current_node != n.number){
			max.move_to(n, enemy_on_node(max.current_node) && !enemy_on_node(n.number));
			_max_attack_countdown = 0f;
		}
	}
	
	/// <summary>
	/// A node is clear only if nothing claims it: max (when max_blocks_node is set), an active
	/// enemy, an explosion placed there, a bullet headed there, or a pickup whose object and model
	/// are both active.
	/// </summary>
	public bool node_is_clear(int n)
	{
		if(max_blocks_node && max.current_node == n) return false;
		if(enemy_on_node(n)) return false;
		for(int i = 0; i < explosion.Count; i++)
		{
			if(explosion[i].node == n) return false;
		}
		for(int i = 0; i < bullet.Count; i++)
		{
			if(bullet[i].end_node == n) return false;
		}
		for(int i = 0; i < pickup.Count; i++)
		{
			if(pickup[i].node == n && pickup[i].active && pickup[i].model.active) return false;
		}
		return true;
	}
	/// <summary>
	/// Grappling is refused while max is already grappling or while any bullet object still exists.
	/// </summary>
	public bool grapple_available()
	{
		if(max.state == max_combat_state_enum.grappling) return false;
		if(bullets_active() > 0) return false;
		return true;
	}
	
	/// <summary>
	/// Shooting down a tapped bullet: max turns to it, and a stretched beam spans from the bullet
	/// to one unit above max. For example, at a distance of 5 the beam starts with a z scale of 5
	/// (the tween's from value).
	/// </summary>
	public void new_max_bullet(bullet_behavior target_bullet)
	{
		if(max.moving) return;
		max.lookat_ignore_y(target_bullet.transform.position);
	
		max.play_quick_blast();
		
		max.sfx_jukebox.play_from_set("SFX_Unit_Max_Special_Quick_Steel_Blast");
		
		Vector3 max_target = max.transform.position + new Vector3(0,1,0);
		
		TweenScale bullet_instance = Object.Instantiate(stretch_bullet_prefab) as TweenScale;
		bullet_instance.transform.parent = arena.transform;
		bullet_instance.transform.position = target_bullet.transform.position;
		bullet_instance.transform.LookAt(max_target);
		bullet_instance.from = new Vector3(1,1,(max_target-target_bullet.transform.position).magnitude);
		
		target_bullet.hurt();
	}
	
	/// <summary>
	/// Bullets are not created during a grapple. The `to` argument is a node number that
	/// node_is_clear treats as claimed until the bullet leaves the list, and destructible bullets
	/// get a tappable button that check_bullet_buttons positions every frame.
	/// </summary>
	public void new_bullet(bullet_behavior bullet_type, Vector3 from, int to)
	{
		if(max.state == max_combat_state_enum.grappling) return;
		
		bullet_behavior bullet_instance = Object.Instantiate(bullet_type) as bullet_behavior;
		bullet_instance.transform.parent = arena.transform;
		bullet_instance.start_pos = from;
		bullet_instance.end_node = to;
		bullet_instance.name = "bullet";
		
		bullet.Add(bullet_instance);
		
		if(bullet_instance.destructible){
			bullet_instance.button = Object.Instantiate(bullet_reticule_prefab) as button_behavior;
			bullet_instance.button.transform.parent = reticule_holder.transform;
			bullet_instance.button.transform.localScale = Vector3.one;
			bullet_instance.button.name = "bullet reticule";
		}
	}
	
	/// <summary>
	/// The instance stays inactive while it is parented and placed, so it only becomes active once
	/// it is at its node's position or enemy_pos. Its node number blocks spawning there while it
	/// remains in the explosion list.
	/// </summary>
	public void new_explosion(combat_explosion_behavior prefab, int n, bool enemy_pos = false)
	{
		combat_explosion_behavior instance = Object.Instantiate(prefab) as combat_explosion_behavior;
		instance.gameObject.SetActiveRecursively(false);
		instance.transform.parent = arena.transform;
		if(enemy_pos){
			instance.transform.position = node[n].enemy_pos.transform.position;
		} else {
			instance.transform.position = node[n].transform.position;
		}
		instance.node = n;
		instance.name = prefab.name;
		instance.gameObject.SetActiveRecursively(true);
		instance.play();
		explosion.Add(instance);
	}
	
	/// <summary>
	/// Counts only entries whose objects still exist, by Unity's null test, rather than the raw
	/// list length.
	/// </summary>
	public int bullets_active()
	{
		int active = 0;
		for(int i = 0; i < bullet.Count; i++)
		{
			if(bullet[i]) active++;
		}
		return active;
	}
	/// <summary>
	/// Counts live enemies that are marked active toward the maximum_enemy_count cap. Obstructions
	/// are left out unless count_obstructions_as_enemy is set, and all bullet entries are added
	/// when count_bullets_as_enemy is set.
	/// </summary>
	int enemies_active()
	{
		int active = 0;
		for(int i = 0; i < enemy.Count; i++)
		{
			if(enemy[i] && enemy[i].active)
			{
				if(count_obstructions_as_enemy || !enemy[i].has_special_attribute(enemy_special_attribute_enum.is_obstruction)){
					active += 1;
				}
			}
		}
		if(count_bullets_as_enemy){
			active += bullet.Count;
		}
		return active;
	}
	/// <summary>
	/// Unspawned entries plus living non-obstruction enemies. The section is won only when this
	/// reaches zero, so clear_all_enemies also empties spawn_list.
	/// </summary>
	public int enemies_remaining()
	{
		int remaining = spawn_list.Count;
		for(int i = 0; i < enemy.Count; i++)
		{
			if(enemy[i] && enemy[i].state != enemy_state_enum.dead && !enemy[i].has_special_attribute(enemy_special_attribute_enum.is_obstruction) ) remaining += 1;
		}
		return remaining;
	}
	
	/// <summary>
	/// Null prefabs or nodes are ignored, so the queue never holds an entry that spawn_check could
	/// not use.
	/// </summary>
	public void QueueSpawn(GameObject prefab, combat_node_behavior node)
	{
		if(!prefab || !node){ return; }
		queued_spawn_class Q = new queued_spawn_class();
		Q.prefab = prefab;
		Q.node = node;
		spawn_queue.Add(Q);
	}
	
	/// <summary>
	/// The prefab is dispatched by the first component found, checked in the order enemy, pickup,
	/// bullet. A bullet prefab starts at the node and is aimed at node 0, and any other prefab is
	/// only logged.
	/// </summary>
	private void spawn(combat_node_behavior n, GameObject p, bool prespawn = false)
	{
		if(p.GetComponent<enemy_behavior>() != null)
		{
			enemy_behavior instance = Object.Instantiate(p.GetComponent<enemy_behavior>()) as enemy_behavior;
			instance.transform.parent = arena.transform;
			instance.node = n.number;
			instance.transform.position = n.enemy_pos.transform.position;
			instance.spawn(max.transform.position, prespawn);
			enemy.Add(instance);
		}
		else if(p.GetComponent<pickup_behavior>() != null)
		{
			pickup_behavior instance = Object.Instantiate(p.GetComponent<pickup_behavior>()) as pickup_behavior;
			instance.transform.parent = arena.transform;
			instance.name = "pickup";
			instance.node = n.number;
			instance.transform.position = n.transform.position;
			pickup.Add(instance);
		}
		else if(p.GetComponent<bullet_behavior>() != null)
		{
			new_bullet(p.GetComponent<bullet_behavior>(), n.transform.position, 0);
		}
		else {
			Debug.Log("unexpected item found in spawn list: "+p.name);
		}
		
	}
	
	/// <summary>
	/// Returns the first active enemy on node n, or null. Many callers use it as a bool test and
	/// then call it again to read the enemy.
	/// </summary>
	public enemy_behavior enemy_on_node(int n)
	{
		for(int i = 0; i < enemy.Count; i++)
		{
			if(enemy[i] && enemy[i].active && enemy[i].node == n)
			{
				return enemy[i];
			}
		}
		return null;
	}
	/// <summary>
	/// Returns the list index of a visible active pickup on node n, or -1 when there is none.
	/// </summary>
	int pickup_on_node(int n)
	{
		for(int i = 0; i < pickup.Count; i++)
		{
			if(pickup[i].active && pickup[i].model.active && pickup[i].node == n)
			{
				return i;
			}
		}
		return -1;
	}
	
	/// <summary>
	/// Hits the enemy on max's node for 1 damage, but only if it has hp left, doesn't disable its
	/// node and isn't already dying. The state is read again after get_hurt so max's attack
	/// animation knows whether this was the killing blow.
	/// </summary>
	public void max_melee_attack()
	{
		enemy_behavior e = enemy_on_node(max.current_node);
		if(e && e.hp > 0 && !e.disable_node && e.state != enemy_state_enum.dying)
		{
			e.get_hurt(1);
			max.play_attack(e.invulnerable(), e.state == enemy_state_enum.dying);
			max.transform.rotation = node[max.current_node].transform.rotation;
		}
	}
	
	/// <summary>
	/// Reticule modes are chosen in priority order: max's own node and frozen max give inactive,
	/// then unreachable nodes, then enemy (blocked if the enemy disables the node), then pickup.
	/// start_disabled nodes keep whatever mode they already had otherwise. A reticule hit is
	/// handled as a tap in the same pass.
	/// </summary>
	void update_reticules()
	{
		for(int i = 0; i < node.Count; i++)
		{
			if(max.current_node == node[i].number || max.frozen)
			{
				node[i].reticule.mode = combat_reticule_mode_enum.inactive;
			} else if (!node[max.current_node].can_reach(node[i],false) )
			{
				node[i].reticule.mode = combat_reticule_mode_enum.inactive;
			} else if (enemy_on_node(node[i].number))
			{
				if(enemy_on_node(node[i].number).disable_node)
				{
					node[i].reticule.mode = combat_reticule_mode_enum.blocked;
				} else
				{
					node[i].reticule.mode = combat_reticule_mode_enum.enemy;
				}
			}
			else if(pickup_on_node(node[i].number) > -1)
			{
				node[i].reticule.mode = combat_reticule_mode_enum.pickup;
			}
			else if(!node[i].start_disabled)
			{
				node[i].reticule.mode = combat_reticule_mode_enum.empty;
			}
			
			if(node[i].reticule.hit){
				node_clicked(node[i]);
			}
		}
	}
	/// <summary>
	/// A click on an enemy that max can reach moves max to that enemy's node. Holding the button
	/// instead starts a timer on Time.realtimeSinceStartup, which the timescale changes made
	/// through full_timescale leave unaffected. Once the hold lasts longer than TURBORANG_HOLD_TIME
	/// on a vulnerable, non-proof enemy, a turborang is thrown, and _turboranged blocks repeat
	/// throws until release.
	/// </summary>
	void check_enemy_buttons()
	{
		if(max.frozen) return;
		for(int i = 0; i < enemy.Count; i++)
		{
			if(enemy[i] && enemy[i].active && enemy[i].button)
			{
				if(enemy[i].button.clicked && !enemy[i].disable_node && !_turboranged && enemy[i].node > -1 && node[max.current_node].can_reach(node[enemy[i].node],false))
				{
					node_clicked(node[enemy[i].node]);
				} else if (enemy[i].button.pressed && !_turboranged && !enemy[i].has_special_attribute(enemy_special_attribute_enum.turborang_proof)) {
					if(_held_enemy == enemy[i]){
						float interval = Time.realtimeSinceStartup - _enemy_held_start_time;
						if(interval > globals.TURBORANG_HOLD_TIME && !enemy[i].invulnerable()){
							fire_turborang(enemy[i]);
							_turboranged = true;
						}
					} else {	
						_held_enemy = enemy[i];
						_enemy_held_start_time = Time.realtimeSinceStartup;
					}
				}
			}
		}
		// Releasing the held button resets both the hold target and the throw lock.
		if(_held_enemy && !_held_enemy.button.pressed)
		{
			_held_enemy = null;
			_turboranged = false;
		}
	}
	
	/// <summary>
	/// Each button follows its bullet: the bullet's world position is projected through the main
	/// camera to the screen, then back into the UI camera's world space. Only one bullet is shot
	/// per frame, and when several are clicked the highest index is used.
	/// </summary>
	void check_bullet_buttons()
	{
		int new_max_bullet_index = -1;
		for(int i = 0; i < bullet.Count; i++)
		{
			if(bullet[i].button)
			{
				if(solo_steel.active)
				{
					bullet[i].button.active = false;
				} else {
					bullet[i].button.active = true;
					Vector2 screen_pos = main_camera.WorldToScreenPoint(bullet[i].transform.position);
					bullet[i].button.transform.position = globals.mission_UI.ui_camera.ScreenToWorldPoint(screen_pos);
					
					if(bullet[i].button.clicked){
						globals.mission_UI.play_tap_vfx(bullet[i].button.transform.position);
						new_max_bullet_index = bullet.IndexOf(bullet[i]);
					}
				}
			}
		}
		if(new_max_bullet_index > -1)
		{
			new_max_bullet(bullet[new_max_bullet_index]);
		}
		
	}
	
	void check_turbo_pulse()
	{
		if( max.moving || max.state != max_combat_state_enum.idle ) return;
		// The pulse meter must be full (1.0) before a pulse can fire.
		if(globals.mission_UI.turbo_button_panel.turbo_pulse_button.pressed && globals.turbo_fill[(int)turbo_move_enum.pulse] >= 1.0f){
			if(solo_steel.active){
				globals.mission_UI.play_turbo_unavailable();
			} else {
				globals.mission_UI.play_tap_vfx(globals.mission_UI.turbo_button_panel.turbo_pulse_button.transform.position);
				start_turbo_pulse();
			}
		}
	}
	
	/// <summary>
	/// In none mode no input is read. Normal mode polls movement, enemy, bullet and pulse input.
	/// strength_init expects swipes in this order: up; down or down-right; up or up-right; down.
	/// After four matches the default case starts the grapple once, since it is skipped while max
	/// is already grappling.
	/// </summary>
	void update_UI_buttons()
	{
		if(UI_mode == combat_UI_mode_enum.none){
			return;
		}
		if(UI_mode == combat_UI_mode_enum.normal)
		{
			update_reticules();
			check_enemy_buttons();
			check_bullet_buttons();
			check_turbo_pulse();
		} else if(UI_mode == combat_UI_mode_enum.strength_init)
		{
			bool do_progress = false;
			switch(strength_init_progress)
			{
			case 0:
				do_progress = globals.mission_UI.swipe_catcher.direction == swipe_direction_enum.up;
				break;
			case 1:
				do_progress = globals.mission_UI.swipe_catcher.direction == swipe_direction_enum.down ||
				globals.mission_UI.swipe_catcher.diagonal == swipe_diagonal_enum.down_right;
				break;
			case 2:
				do_progress = globals.mission_UI.swipe_catcher.direction == swipe_direction_enum.up ||
				globals.mission_UI.swipe_catcher.diagonal == swipe_diagonal_enum.up_right;
				break;
			case 3:
				do_progress = globals.mission_UI.swipe_catcher.direction == swipe_direction_enum.down;
				break;
			default:
				if(max.state != max_combat_state_enum.grappling)
				{
					globals.mission_UI.swap_init_panel.show_M_label();
					max.start_grapple(enemy_on_node(max.current_node));
				}
				break;
			}
			if(do_progress){
				strength_init_progress++;
				globals.mission_UI.swap_init_panel.show_M_part(strength_init_progress);
				globals.mission_UI.sfx_jukebox.play_from_set("SFX_UI_Grapple_M_Fill");
			}
		}
	}
	
	/// <summary>
	/// Chooses uniformly among all nodes except max's own and those held by an enemy that disables
	/// its node. For example, with five nodes and one blocked, three candidates remain.
	/// Reachability is not checked.
	/// </summary>
	public void knock_back_max()
	{
		List<int> available_nodes = new List<int>();
		for(int i = 0; i < node.Count; i++)
		{
			if(node[i].number != max.current_node)
			{
				if(!enemy_on_node(node[i].number) || !enemy_on_node(node[i].number).disable_node){
					available_nodes.Add(node[i].number);
				}
			}
		}
		if(available_nodes.Count > 0){
			max.move_to(globals.combat_maingame.node[available_nodes[Random.Range(0,available_nodes.Count)]],true);
		} else {
			Debug.LogWarning("no available node to knock max back to. Aborting knock back.");
		}
		
	}
	
	/// <summary>
	/// Bosses and already dead enemies are skipped. Emptying spawn_list lets enemies_remaining fall
	/// to zero once the killed enemies are dead.
	/// </summary>
	public void clear_all_enemies()
	{
		for(int i = 0; i < enemy.Count; i++)
		{
			if(enemy[i] && enemy[i].state != enemy_state_enum.dead && !enemy[i].has_special_attribute(enemy_special_attribute_enum.boss))
			{
				enemy[i].die();
			}
		}
		spawn_list.Clear();
	}
	
	/// <summary>
	/// The loop ends only when the list is empty, so shot_down must remove its bullet from this
	/// list.
	/// </summary>
	void clear_all_bullets()
	{
		while(bullet.Count > 0)
		{
			bullet[0].shot_down();
		}
	}
	
	/// <summary>
	/// Does nothing while the pulse effect is still playing. Goal progress counts the bullets
	/// before they are cleared. Each active non-proof enemy is hit with percent chance total_value:
	/// Random.Range(0,100) gives 0 to 99, so a value of 30 hits when the roll is 0 to 29, which is
	/// 30 of 100 outcomes.
	/// </summary>
	void start_turbo_pulse(){
		if(max.pulse_vfx.isPlaying){
			return;
		}
		max.play_turbo_pulse();
		globals.increment_goal_progress(goal_type_enum.turbo_pulse, bullet.Count);
		
		clear_all_bullets();
		
		for(int i = 0; i < enemy.Count; i++)
		{
			if(enemy[i] && enemy[i].active && !enemy[i].has_special_attribute(enemy_special_attribute_enum.pulse_proof)){
				int i_chance = Random.Range(0,100);
				if(i_chance < globals.store_item[store_item_type_enum.turbo_pulse].total_value){
					enemy[i].get_hurt(0);
				}
			}
		}
		
		globals.turbo_fill[(int)turbo_move_enum.pulse] = 0.0f;
	}
	
	/// <summary>
	/// Blocked while solo_steel is active. Otherwise it only aims max, sets the throwing state,
	/// hands the target to turborang and empties the turborang meter.
	/// </summary>
	public void fire_turborang(enemy_behavior target_enemy)
	{
		if(solo_steel.active){
			globals.mission_UI.play_turbo_unavailable();
			return;
		}
		max.lookat_ignore_y(target_enemy.transform.position);
		max.state = max_combat_state_enum.throwing_turborang;
		turborang.target_enemy = target_enemy;
		globals.turbo_fill[(int)turbo_move_enum.turborang] = 0.0f;
		max.sfx_jukebox.play_from_set("SFX_Unit_Max_Special_Large_Steel_Blast");
		
	}
	
	void start_turbo_teamup()
	{
		solo_steel.go_fight();
		globals.turbo_fill[(int)turbo_move_enum.team] = 1.0f;
	}
	
	/// <summary>
	/// This overload is true only when n is max's node and solo_steel is not active.
	/// </summary>
	public bool grapple_available(int n)
	{
		return max.current_node == n && !solo_steel.active;
	}
	/// <summary>
	/// True only when an enemy stands on max's node and either that enemy is in a grapple state or
	/// max is in strength mode, transforming or grappling.
	/// </summary>
	bool grapple_in_progress()
	{
		if(!enemy_on_node(max.current_node)) return false;
		
		enemy_behavior e = enemy_on_node(max.current_node);
		if(e.state == enemy_state_enum.grapple_ready || e.state == enemy_state_enum.grappling) return true;
		
		if(max.mode == max_combat_mode_enum.strength || max.transforming || max.state == max_combat_state_enum.grappling) return true;
		
		return false;
	}
	
	/// <summary>
	/// Moves the grapple forward from the enemy's state. In grapple_ready, the enemy starts
	/// grappling once max grapples and has finished transforming. In grappling, the enemy's
	/// animation time is locked to max's loop animation each frame, the challenge result is
	/// applied, and a strength-model hit kills the enemy and gives the score, achievement and goal
	/// rewards.
	/// </summary>
	void update_grapple()
	{
		if(!enemy_on_node(max.current_node)) return;
		enemy_behavior current_enemy = enemy_on_node(max.current_node);
		
		switch(current_enemy.state){
		case enemy_state_enum.grapple_ready:
			if(max.state == max_combat_state_enum.grappling && !max.transforming) current_enemy.start_grapple();
			break;
		case enemy_state_enum.grappling:
			UI_mode = combat_UI_mode_enum.strength;
			
			current_enemy.model.animation[current_enemy.current_action.animation].time = max.strength_model.animation[max.grapple_loop_anim].time;
			
			if(globals.mission_UI.strength_challenge_panel.result == strength_challenge_result_enum.win)
			{
				resolve_grapple(current_enemy, true);
			}
			
			if(globals.mission_UI.strength_challenge_panel.result == strength_challenge_result_enum.lose)
			{
				resolve_grapple(current_enemy, false);
			}
			
			if(max.strength_model.hit)
			{
				if(current_enemy.grapple && current_enemy.grapple.reward > 0){
					current_enemy.grapple.spawn_coin_fountain();
				}
				current_enemy.instant_death();
				max.punch_sfx_jukebox.play_from_set("SFX_Unit_Max_Foley_Punch_Strength_Impact");
				max.state = max_combat_state_enum.idle;
				globals.mission_score += globals.STRENGTH_MOMENT_WIN_POINTS;
				
				// The hit flag is cleared here, so one hit is scored only once.
				max.strength_model.hit = false;
				max.strength_model.play_animation("idle");
				gamecenter_handler.report_achievement(achievement_enum.strength, 1.0f);
				globals.increment_goal_progress(goal_type_enum.strength_kill, 1);
			}
			
			break;
		}
	}
	
	/// <summary>
	/// The panel's active flag acts as a once-only latch: the result can stay win or lose on later
	/// frames, but after this sets the panel inactive the early return skips further calls.
	/// </summary>
	void resolve_grapple(enemy_behavior e, bool max_wins)
	{
		if(!globals.mission_UI.strength_challenge_panel.active) return;
		globals.mission_UI.sfx_jukebox.audio.Stop();
		if(max_wins){
			e.model.animation.CrossFade("stunned");
			max.strength_model.play_animation(max.grapple_win_anim);
			globals.mission_UI.sfx_jukebox.play_from_set("SFX_UI_Grapple_Whoosh");
			globals.mission_UI.sfx_jukebox.play_from_set("SFX_UI_Grapple_M_Success");
		} else {
			e.win_grapple();
			max.strength_model.play_animation("idle");
			globals.mission_UI.sfx_jukebox.play_from_set("SFX_UI_Grapple_M_Fail");
			globals.lost_grapples++;
		}
		
		globals.mission_UI.strength_challenge_panel.active = false;
	}
	
	/// <summary>
	/// Shooting is refused before the section runs, once it is ending (loading_next, lose, win),
	/// during any grapple and while max is pulsing.
	/// </summary>
	public bool shooting_allowed()
	{
		if(_state == section_state_enum.start){
			return false;
		}
		if(_state == section_state_enum.loading_next || _state == section_state_enum.lose || _state == section_state_enum.win){
			return false;
		}
		if(grapple_in_progress()){
			return false;
		}
		if(max.state == max_combat_state_enum.pulse){
			return false;
		}
		return true;
	}
	
	/// <summary>
	/// The countdown only runs while max is idle or pulsing in normal mode and not moving or
	/// grappling. After each attack it restarts at MAX_MELEE_ATTACK_DELAY, so with a delay of 0.5
	/// max strikes about twice a second while standing on an enemy.
	/// </summary>
	void auto_attack_check()
	{
		if(max.moving || max.mode != max_combat_mode_enum.normal) return;
		if(max.state != max_combat_state_enum.idle && max.state != max_combat_state_enum.pulse ) return;
		if(grapple_in_progress()) return;
		
		if(_max_attack_countdown > 0f){
			_max_attack_countdown -= Time.deltaTime;
		} else {
			max_melee_attack();
			_max_attack_countdown = globals.MAX_MELEE_ATTACK_DELAY;
		}
	}
	
	/// <summary>
	/// Nothing spawns while the active-enemy cap is reached, while max moves or once spawn_list is
	/// empty. The first queued entry whose node is clear spawns and ends the call; otherwise the
	/// next round-robin node is tried for spawn_list's head.
	/// </summary>
	void spawn_check()
	{
		if(maximum_enemy_count > 0 && enemies_active() >= maximum_enemy_count) return;
		
		if(max.moving || spawn_list.Count < 1) return;
		
		spawn_countdown -= Time.deltaTime;
		if(spawn_countdown > 0f) return;
		
		if(spawn_queue.Count > 0){
			for(int i = 0; i < spawn_queue.Count; i++){
				if(node_is_clear(spawn_queue[i].node.number)){
					spawn(spawn_queue[i].node, spawn_queue[i].prefab, false);
					spawn_countdown = spawn_frequency;
					spawn_queue.RemoveAt(i);
					return;
				}
			}
		}
		
		combat_node_behavior check_node = node[_next_spawn_node];
		_next_spawn_node++;
		_next_spawn_node %= node.Count;
		
		// The countdown has already passed the return above, so only the exactly-zero case fails
		// here. Null entries are removed without spawning but still restart the countdown.
		if(node_is_clear(check_node.number) && spawn_countdown < 0){
			
			if(spawn_list[0] != null)
			{
				spawn(check_node, spawn_list[0], false);
			}
			
			spawn_list.RemoveAt(0);
			spawn_countdown = spawn_frequency;
		}
	}
	
	/// <summary>
	/// Zeroing the countdown makes the next spawn_check subtract deltaTime and drop below zero, so
	/// a spawn is attempted that frame.
	/// </summary>
	public void spawn_now()
	{
		spawn_countdown = 0f;
	}
	
	void update_pickups()
	{
		for(int i = 0; i < pickup.Count; i++)
		{
			if(pickup[i].active && pickup[i].model.active)
			{
				pickup[i].combat_update(this);
			}
		}
	}
	
	/// <summary>
	/// The checks run in priority order: win, then death, then grapple, then normal play, so
	/// winning overrides a death in the same frame.
	/// </summary>
	void main_loop(){
		spawn_check();
		
		// The win branch keeps running until max stops moving, is no longer transforming and is
		// back in normal mode; end_section is guarded against running twice by the win check.
		if(enemies_remaining() < 1 && touchables.Count == 0)
		{
			UI_mode = combat_UI_mode_enum.none;
			if(_state != section_state_enum.win && !max.moving && !max.transforming && max.mode == max_combat_mode_enum.normal){
				end_section();
				if(solo_steel.active && solo_steel.hack_point){
					solo_steel.end_hack();
				}
				
				globals.fade_out_music(-1.0f);
				
				globals.play_stinger_from_set(stingerSet);
				
				if(exit_node){
					max.move_to(exit_node,false);
					globals.mission_camera.start_changing_focus(exit_node.camera_pos.transform, 0.5f);
				} else {
					max.lookat_ignore_y(main_camera.transform.position);
					max.model.animation.CrossFade("victory");
				}
			}
		}
		else if(max.state == max_combat_state_enum.dying)
		{
			// lose is handled by the lose case of Update on the next frame.
			UI_mode = combat_UI_mode_enum.none;
			_state = section_state_enum.lose;
			if(solo_steel.active && solo_steel.hack_point){
				solo_steel.end_hack();
			}
		}
		else if(grapple_in_progress())
		{
			// Bullets are cleared on every grapple frame, which also keeps grapple_available()
			// true.
			clear_all_bullets();
			
			update_grapple();
			
			// The camera refocus and swipe mode are requested until max enters strength mode or
			// starts transforming; the setter's same-value guard keeps the swipe progress from
			// resetting.
			if(max.mode != max_combat_mode_enum.strength && !max.transforming)
			{
				globals.mission_camera.start_changing_focus(node[max.current_node].camera_pos.transform, 0.5f);
				UI_mode = combat_UI_mode_enum.strength_init;
			}
		}
		else {
			// UI input is held off while the camera is still moving back to its default position.
			globals.mission_camera.start_changing_focus(default_camera_pos, 1.0f);
			if(globals.mission_camera.changing_focus){
				UI_mode = combat_UI_mode_enum.none;
			} else {
				UI_mode = combat_UI_mode_enum.normal;
			}
		}
		
		update_UI_buttons();
		auto_attack_check();
		update_pickups();
		cleanup_enemy_list();
		
		if(globals.mission_UI.pause_button.clicked
		|| Input.GetKeyDown(KeyCode.Escape)
		|| Input.GetKeyDown(KeyCode.P)
		|| Input.GetKeyDown(KeyCode.Pause))
		{
			globals.pause();
			_state = section_state_enum.paused;
		}
	}
	
	/// <summary>
	/// enemies_remaining is an int but the divisor is a float, so this is float division. With 10
	/// starting entries and 4 remaining, v = 1 - 0.4 = 0.6. When queued enemies push remaining
	/// above the start size, v goes negative and is clamped to 0.
	/// </summary>
	void update_section_progress(){
		float v;
		
		if(_spawn_list_starting_size == 0){
			v = 0;
		} else {
			v = 1f - enemies_remaining()/_spawn_list_starting_size;
		}
		
		globals.section_progress = (v < 0f)? 0: v;
	}
	
	/// <summary>
	/// The loop restarts from -1 after each removal so indices stay valid; the i &gt; -1 guard
	/// skips the restart value, and the next increment makes i zero.
	/// </summary>
	void cleanup_enemy_list(){
		for(int i = -1; i < enemy.Count; i++){
			if(i > -1 && enemy[i] == null){
				enemy.RemoveAt(i);
				i = -1; //start again
			}
		}
	}
	
	void Update()
	{
		// start waits for the camera to settle and the transform effect to end. It shows the
		// starting dialogue once, using the done flag, and once no dialogue or comic is showing it
		// restores full timescale and begins running.
		switch(_state){
		case section_state_enum.start:
			if(!globals.mission_camera.changing_focus && !max.transform_vfx.IsAlive()){
				if(!globals.mission_UI.dialogue_panel.showing && !globals.mission_UI.comic_book_active){
					//starting dialogue check (if any)
					if(GetComponent<starting_dialogue_behavior>() && !GetComponent<starting_dialogue_behavior>().done){
							globals.mission_UI.dialogue_panel.dialogue = GetComponent<starting_dialogue_behavior>().dialogue;
							GetComponent<starting_dialogue_behavior>().done = true;
					}
					else
					{
						globals.full_timescale(true);
						_state = section_state_enum.running;
					}
				} else {
					globals.full_timescale(false);
				}
			}
			break;
		
		case section_state_enum.running:
			// Time is slowed through full_timescale(false) while a tutorial arrow or dialogue is
			// on screen.
			if(globals.mission_UI.tutorial_arrow.active || globals.mission_UI.dialogue_panel.showing)
			{
				globals.full_timescale(false);
			} else {
				globals.full_timescale(true);
			}
			main_loop();
			break;
		
		case section_state_enum.paused:
			// Unpausing accepts the pause button, Escape, Pause or resume. P pauses in main_loop
			// but does not unpause here.
			if(globals.mission_UI.pause_button.clicked
			|| Input.GetKeyDown(KeyCode.Escape)
			|| Input.GetKeyDown(KeyCode.Pause)
			|| globals.mission_UI.pause_panel.resume_button.clicked)
			{
				globals.unpause();
				_state = section_state_enum.running;
			} else {
				globals.mission_UI.pause_panel.check_buttons();
			}
			break;
			
		case section_state_enum.win:
			// With an exit node, the scene loads once max has finished walking to it. Without one,
			// it waits for the victory animation and any dialogue to finish. Both paths switch to
			// loading_next, so the load is requested only once.
			if(exit_node)
			{
				if(!max.moving){
					max.start_rush_transform();
					_state = section_state_enum.loading_next;
					globals.load_next_mission_scene();
				}
			} else if (!max.model.animation.IsPlaying("victory") && !globals.mission_UI.dialogue_panel.showing) {
				_state = section_state_enum.loading_next;
				globals.load_next_mission_scene();
			}
			break;
			
		case section_state_enum.lose:
			// Switching straight to loading_next means the continue panel is activated only once.
			_state = section_state_enum.loading_next;
			globals.mission_UI.continue_panel.active = true;
			break;
		}
		
	}
}
