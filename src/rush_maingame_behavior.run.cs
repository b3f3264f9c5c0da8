/*
 * Streams track pieces through a fixed-length queue and moves the runner along their nodes each
 * frame. While running, Update's state machine calls move_dolly, which advances _progress between
 * _current_node and _next_node and calls reached_node on arrival. At a piece's end, reached_node
 * hands over to proceed_to_next_piece, which retires old pieces, appends new ones through
 * populate_next_piece and loads the next scene once the queue drains. parse_swipe turns input into
 * lane changes, jumps and slides, and splat_check tests the lane against each node's blocked
 * lanes. Pickups and bullets are pooled and reused by type, and flight mode swaps the queue for
 * flying pieces until its count runs out.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public partial class rush_maingame_behavior : mission_section_behavior 
{  
	public float track_width = 3f;
	
	/// <summary>
	/// Target lane: -1 is left, 0 centre and 1 right. parse_swipe keeps it in that range, and
	/// move_dolly steers the runner toward track times the lane width.
	/// </summary>
	internal int track;
	/// <summary>
	/// Smoothed lateral offset of the runner. It stops updating once the runner is defeated, so the
	/// runner holds its last x.
	/// </summary>
	internal float max_x;
	/// <summary>
	/// Set by start_flight and cleared by end_flight. While it is set, proceed_to_next_piece queues
	/// flying pieces and skips progress, node triggers and splat checks for each new piece.
	/// </summary>
	internal bool flight_mode;
	
	public float current_track_width
	{
		get
		{
			if (flight_mode && _flight_section)
				return _flight_section.track_width;
			else
				return track_width;
		}
	}
	
	public int max_track
	{
		get
		{
			// Reads the lane from the runner's actual position rather than from track. With a
			// width of 3, an x below -1.5 counts as lane -1 and one above 1.5 as lane 1.
			if (max.transform.localPosition.x < -current_track_width/2f)
				return -1;
			else if (max.transform.localPosition.x > current_track_width/2f)
				return 1;
			else
				return 0;
		}
	}
	
	/// <summary>
	/// Fraction, 0 to 1, of the way from _current_node to _next_node. It is reset to 0 at each
	/// node, so any overshoot past 1 is dropped.
	/// </summary>
	private float _progress;
	private bool _input_cutoff = false;
	private float _dolly_drot;
	private float _dolly_target_rot;
	
	/// <summary>
	/// Latched after one action so that a held gesture acts only once; it clears only when the
	/// input direction returns to none.
	/// </summary>
	private bool _ignore_swipe = false;
	
	private rush_path_behavior _current_piece;
	/// <summary>
	/// Queue of upcoming pieces with the front at index 0. Each piece is placed at the previous
	/// one's last node, and the length comes from piece_queue_length.
	/// </summary>
	private rush_path_behavior[] _next_piece;
	/// <summary>
	/// One finished piece stays alive behind the current one; destroy_soon is called on it only
	/// when the next piece is entered.
	/// </summary>
	private rush_path_behavior _previous_piece;

	private rush_node_behavior _current_node;
	private rush_node_behavior _next_node;
	
	private Transform _piece_container;
	
	[HideInInspector]
	public flight_section_behavior _flight_section;
	
	
	public int_range daily_challenge_piece_range = new int_range(5,15);
	
	public int pieces_remaining = 20; //not updated for return trips

	/// <summary>
	/// Kept as a float so that the progress ratio in proceed_to_next_piece is not integer division.
	/// </summary>
	private float _starting_pieces_remaining;
	
	public int piece_queue_length = 2;
	
	/// <summary>
	/// Index of the last random pick, used so the same prefab is never chosen twice in a row.
	/// </summary>
	int _last_random_piece_index;
	
	private bool _daily_challenge_pickup_dropped;
	/// <summary>
	/// Threshold for pieces_remaining; once the count is below it, the next bonus coin can become
	/// the daily challenge pickup.
	/// </summary>
	private int _daily_challenge_piece;
	
	
	public int pickup_percent_chance = 10;
	
	private Transform _pickup_container;
	
	private float _max_dx = 0;
	
	private int _coin_pitch;
	private float _coin_pitch_timer;
	
	public int coin_pitch
	{
		get
		{
			// Reading this property advances it. Each read returns the current step and moves on,
			// wrapping at MAX_COIN_PITCH: with a maximum of 5, successive reads give 0,1,2,3,4,0.
			// Update adds frame time to the timer while running, so a read after more than
			// COIN_PITCH_RESET_TIME without reads starts again from 0.
			if (_coin_pitch_timer > globals.COIN_PITCH_RESET_TIME)
				_coin_pitch = 0;
			
			int result = _coin_pitch;
			_coin_pitch++;
			_coin_pitch %= globals.MAX_COIN_PITCH;
			
			_coin_pitch_timer = 0;
			
			return result;
		}
	}
	
	/// <summary>
	/// Fractional score carried between frames; move_dolly moves only whole points into
	/// mission_score.
	/// </summary>
	private float _score_point;
	
	private List<pickup_behavior> _pickup_pool;
	
	private List<rush_bullet_behavior> _bullet_pool;
	
	private List<rush_path_behavior> _piece_pool;
	
	/// <summary>
	/// Drops the front entry and moves every other entry one slot forward, leaving the last slot
	/// empty for populate_next_piece.
	/// </summary>
	private void shift_down_next_pieces()
	{
		for (int i = 0; i < _next_piece.Length - 1; i++)
			_next_piece[i] = _next_piece[i+1];
		
		_next_piece[_next_piece.Length - 1] = null;
	}
	
	/// <summary>
	/// Appends one piece at the back of the queue, pushing the front entry out. An explicit prefab
	/// p is used first, then the intro list in order with each entry consumed once, then a random
	/// prefab.
	/// </summary>
	private void populate_next_piece (rush_path_behavior p = null)
	{
		int i = _next_piece.Length - 1;
		
		Transform t = _piece_container;
		
		// The new piece continues from the end of the current back piece, which must be read
		// before the shift empties that slot. If the back slot is empty, the piece goes to the
		// container origin instead.
		if (_next_piece[i] != null)
		{
			t = _next_piece[i].last_node.transform;
		}
		
		shift_down_next_pieces();
		
		if (p)
		{
			_next_piece[i] = Instantiate(p) as rush_path_behavior;
		}
		else if (intro_piece_prefabs.Count > 0)
		{
			_next_piece[i] = Instantiate(intro_piece_prefabs[0]) as rush_path_behavior;
			intro_piece_prefabs.RemoveAt(0);
		}
		else
		{
			// The offset is 1 to Length-1, so the result never equals the previous index. For
			// example, with 5 prefabs, a previous index of 3 and a roll of 4, (4+3)%5 gives 2.
			int v = UnityEngine.Random.Range(1, piece_prefab.Length); //skip the safe piece
			v = (v + _last_random_piece_index) % piece_prefab.Length;
			_next_piece[i] = Instantiate(piece_prefab[v]) as rush_path_behavior;
			_last_random_piece_index = v;
		}
		
		_next_piece[i].transform.parent = _piece_container;
		_next_piece[i].transform.position = t.position;
		_next_piece[i].transform.rotation = t.rotation;
	}
	
	/// <summary>
	/// Re-chains the queue onto the end of the current piece after that piece has been replaced.
	/// Empty slots are skipped and leave the chain point unchanged.
	/// </summary>
	private void reposition_next_pieces()
	{
		Transform t = _current_piece.last_node.transform;
		
		_next_piece[0].transform.position = t.position;
		_next_piece[0].transform.rotation = t.rotation;
		
		t = _next_piece[0].last_node.transform;
		
		for (int i = 1; i < _next_piece.Length; i++)
		{
			if (!_next_piece[i])
				continue;
			
			_next_piece[i].transform.position = t.position;
			_next_piece[i].transform.rotation = t.rotation;
			
			t = _next_piece[i].last_node.transform;
		}
	}
	
	/// <summary>
	/// Replaces the current piece in place with a copy of safe_piece and clears all pickups. It
	/// restarts the dolly at the new piece's first node and re-chains the queue, because the safe
	/// piece's length can differ. The safe piece needs at least two nodes.
	/// </summary>
	private void insert_safe_piece()
	{
		if (!safe_piece)
		{
			Debug.LogWarning("no safe piece!");
			return;
		}
		
		// Captured before destroy_soon so that the safe piece takes the old piece's position and
		// rotation.
		Transform t = _current_piece.transform;
		
		_current_piece.destroy_soon();
		
		clear_all_pickups();
		
		_current_piece = Instantiate(safe_piece) as rush_path_behavior;
		
		_current_piece.transform.parent = _piece_container;
		_current_piece.transform.position = t.position;
		_current_piece.transform.rotation = t.rotation;
		
		_current_node = _current_piece.node[0];
		_next_node = _current_piece.node[1];
		
		dolly.position = _current_node.transform.position;
		dolly.rotation = _current_node.transform.rotation;
		
		_dolly_target_rot = dolly.eulerAngles.y;
		
		_progress = 0f;
		
		reposition_next_pieces();
	}
	
	private void splat_check()
	{
		// Entries 0, 1 and 2 flag the left, centre and right lanes; a node with fewer than three
		// entries never blocks.
		if (_current_node.track_blocked == null || _current_node.track_blocked.Length < 3)
			return;
		
		if (max.mode == max_rush_mode_enum.flight)
				return;
		
		bool splat = false;
		if (_current_node.track_blocked[0] && track < 0)
			splat = true;
		else if (_current_node.track_blocked[1] && track == 0)
			splat = true;
		else if (_current_node.track_blocked[2] && track > 0)
			splat = true;
		
		// A shield absorbs the hit. Otherwise the runner survives only with more HP than
		// SPLAT_DAMAGE, so HP equal to the damage still splats. Both survival paths swap in the
		// safe piece, moving the runner off the blocked node.
		if (splat)
		{
			if (globals.max_shielded) 
			{
				insert_safe_piece();
				globals.max_shielded = false;
				globals.sound_master.play("SFX_Unit_Max_Turbo_Shield_Destroyed");
				globals.mission_UI.play_white_flash();
			}
			else if (globals.max_current_hp > globals.SPLAT_DAMAGE)
			{
				insert_safe_piece();
				max.get_hurt(globals.SPLAT_DAMAGE);
				globals.mission_UI.play_white_flash();
				globals.sound_master.play("SFX_Unit_Max_Turbo_Shield_Destroyed");
			}
			else
				max.splat();
		}
	}
	
	/// <summary>
	/// Enters the front queued piece: destroy_soon is called on the piece two steps back, the
	/// current piece becomes previous, and the heading aims at the new piece's second node. The
	/// refill depends on pieces_remaining after the decrement: above 0 a regular or flight pickup
	/// piece is queued, at 0 end_piece, and below 0 the queue only shifts and drains. An empty
	/// front slot ends the section.
	/// </summary>
	private void proceed_to_next_piece()
	{
		if (_previous_piece)
			_previous_piece.destroy_soon();
		
		_previous_piece = _current_piece;
		
		if (_next_piece[0])
		{
			_current_piece = _next_piece[0];
			_current_node = _current_piece.node[0];
			_next_node = _current_piece.node[1];
			
			_dolly_target_rot = globals.get_y_angle(dolly.position, _next_node.transform.position);
			
			pieces_remaining--;
			
			if (_flight_section && flight_mode)
			{
				populate_next_piece(_flight_section.flying_piece);
			}
			else
			{
				
				// With pieces_remaining at 20 the denominator is 21. After the start piece is
				// entered 19 remain, giving 1 - 19/21, about 0.10.
				globals.section_progress = 1f - (pieces_remaining/_starting_pieces_remaining);
				
				_current_node.trigger();
				
				splat_check();
				
				
				if (pieces_remaining < 0)
				{
					shift_down_next_pieces();
				}
				else if (pieces_remaining < 1)
				{
					populate_next_piece(end_piece);
				}
				else if (_flight_section && !_flight_section.flight_pickup_appeared && _flight_section.flight_pickup_piece && globals.section_progress >= _flight_section.pickup_appear_progress)
				{
					populate_next_piece(_flight_section.flight_pickup_piece);
					_flight_section.flight_pickup_appeared = true;
				}
				else
				{
					populate_next_piece();
				}
			}
		}
		else
		{
			// Queue drained: the last node's position and yaw are handed to globals for the next
			// section, and the next mission scene is loaded.
			max.start_combat_transform();
			
			globals.next_section_pos = _current_piece.last_node.transform.position;
			
			globals.next_section_rot = _current_piece.last_node.transform.eulerAngles.y;
			
			_state = section_state_enum.loading_next;
			
			globals.load_next_mission_scene();
		}
	}
	
	/// <summary>
	/// Called by move_dolly when _progress reaches 1. It makes the next node current, triggers it
	/// and checks for a splat. It then aims at the following node or, past the piece's last node,
	/// moves on to the next piece.
	/// </summary>
	private void reached_node ()
	{
		// The watcher view lasts only until the first node is reached; the camera then eases to
		// the default position over 0.5 s.
		if (watcher)
		{
			watcher = null;
			globals.mission_camera.start_changing_focus (default_camera_pos, 0.5f);
		}
		
		_current_node = _next_node;
		_current_node.trigger();
		
		splat_check();
		
		
		int index = _current_piece.node.IndexOf(_current_node) + 1;
		
		if (index >= _current_piece.node.Count)
		{
			proceed_to_next_piece();
		}
		else
		{
			_next_node = _current_piece.node[index];
			
			_dolly_target_rot = globals.get_y_angle(dolly.position, _next_node.transform.position);
		}
		
		_progress = 0f;
		
		// A cutoff node ends input: the lane is forced to centre, the crosspad is turned off, the
		// music fades, a stinger plays and the section ends.
		if (_current_node.input_cutoff)
		{
			_input_cutoff = true;
			globals.mission_UI.crosspad_active = false;
			track = 0;
			
			globals.fade_out_music(1f);
			globals.play_stinger_from_set(stingerSet);
			
			end_section();
		}
	}
	
	/// <summary>
	/// Turns the crosspad or swipe direction into at most one lane change, jump or slide per
	/// gesture. Input is ignored after a cutoff, outside the running state, or while the runner is
	/// transforming.
	/// </summary>
	private void parse_swipe ()
	{
		if (_input_cutoff || _state != section_state_enum.running || max.state == max_rush_state_enum.transforming)
			return;
		
		swipe_direction_enum direction;
		
		if (globals.mission_UI.crosspad_active)
			direction = globals.mission_UI.crosspad_direction;
		else
			direction = globals.mission_UI.swipe_catcher.direction;
		
		if (direction == swipe_direction_enum.none)
		{
			_ignore_swipe = false;
			return;
		}
		if (_ignore_swipe)
		{
			return;
		}
		
		// As in splat_check, a node with fewer than three lane flags never blocks.
		bool walls = _current_node.track_blocked != null && _current_node.track_blocked.Length > 2;
		
		if (direction == swipe_direction_enum.left)
		{
			bool valid_track = true;
			
			// Left is refused from the left lane, from centre into a blocked left lane, and from
			// the right lane into a blocked centre. A refused move still latches the gesture and
			// plays the wall-hit line.
			if (track < 0)
				valid_track = false;
			else if (track == 0 && walls && _current_node.track_blocked[0])
				valid_track = false;
			else if (track > 0 && walls && _current_node.track_blocked[1])
				valid_track = false;

			if (valid_track)
			{
				track--;
				
				max.switch_tracks(-1);
			}
			else
			{
				globals.sound_master.play("Speech_Max_Hit_Reaction_Wall_Hit");
			}
			
			_ignore_swipe = true;
		}
		else if (direction == swipe_direction_enum.right)
		{
			bool valid_track = true;
			
			// Mirror image of the left case.
			if (track > 0)
				valid_track = false;
			else if (track == 0 && walls && _current_node.track_blocked[2])
				valid_track = false;
			else if (track < 0 && walls && _current_node.track_blocked[1])
				valid_track = false;
		
			if (valid_track)
			{
				track++;
				
				max.switch_tracks(1);
			}
			else
			{
				globals.sound_master.play("Speech_Max_Hit_Reaction_Wall_Hit");
			}
			
			_ignore_swipe = true;
		}
		else if (max.state == max_rush_state_enum.running && max.jump_height == 0f)
		{
			if (direction == swipe_direction_enum.up)
			{
				max.jump();
				_ignore_swipe = true;
			}
			else if (direction == swipe_direction_enum.down)
			{
				max.slide();
				_ignore_swipe = true;
			};
		}
	}
	
	/// <summary>
	/// Places the dolly from last frame's _progress, then advances _progress so the runner covers a
	/// constant world distance per second whatever the node spacing. For example, with a 10-unit
	/// segment, a combined speed of 20 units/s and a 0.05 s frame, _progress rises by 0.1. At most
	/// one node is reached per frame.
	/// </summary>
	private void move_dolly ()
	{
		dolly.position = Vector3.Lerp(_current_node.transform.position, _next_node.transform.position, _progress);
		
		// Yaw eases toward the heading of the next node over about 0.25 s, separately from the
		// position.
		float dt_yrot = Mathf.SmoothDampAngle(dolly.eulerAngles.y, _dolly_target_rot, ref _dolly_drot, 0.25f);
		dolly.eulerAngles = new Vector3(0f, dt_yrot, 0f);
		
		if (max.state != max_rush_state_enum.defeat)
			max_x = Mathf.SmoothDamp(max.transform.localPosition.x, track * current_track_width, ref _max_dx, max.lateral_move_duration);
		
		max.transform.localPosition = new Vector3(max_x, max.jump_height, 0);
		
		default_camera_pos.transform.localPosition = new Vector3(max.transform.localPosition.x * globals.FOLLOW_CAM_MOVE_FACTOR, default_camera_pos.transform.localPosition.y, default_camera_pos.transform.localPosition.z);
		
		// Progress, node arrival, input, score and pickup collection all happen only while the
		// runner has forward speed.
		if (max.speed > 0f)
		{
			float d = Vector3.Distance(_current_node.transform.position, _next_node.transform.position);
			
			//to account for division by zero; shouldn't happen though
			if (d <= 0)
			{
				_progress = 1f;
			}
			else
			{
				_progress = _progress + Time.deltaTime * globals.MAX_RUSH_SPEED * max.speed * _current_node.speed / d;
			}
			
			
			if (_progress >= 1f)
			{
				reached_node();
			}
			
			if (_state == section_state_enum.running)
				parse_swipe();
			
			// Whole points go to mission_score and the fraction carries over. At 10 points per
			// second with 0.016 s frames, a point lands about every seventh frame.
			_score_point += Time.deltaTime * globals.RUSH_POINTS_PER_SECOND;
			
			while (_score_point >= 1f)
			{
				globals.mission_score = globals.mission_score + 1;
				--_score_point;
			}
			
			update_pickups();
		}
		
		// Defeat is checked even with no speed, switching the section to lose.
		if (max.state == max_rush_state_enum.defeat)
		{
			_state = section_state_enum.lose;
		}
	}
	
	/// <summary>
	/// Adds c inactive, disabled copies of p to the pool under the pickup container; the pool is
	/// created on first use.
	/// </summary>
	public void prespawn_pickups(pickup_behavior p, int c)
	{
		if (_pickup_pool == null)
		{
			_pickup_pool = new List<pickup_behavior>();
		}
		
		for (int i = 0; i < c; i++)
		{
			pickup_behavior pickup = Instantiate(p) as pickup_behavior;
			pickup.transform.parent = _pickup_container;
			pickup.transform.localScale = Vector3.one;
			pickup.active = false;
			pickup.enabled = false;
			
			_pickup_pool.Add(pickup);
		}
	}
	
	public void add_pickup(pickup_type_enum t, Vector3 v, Transform parent_transform)
	{
		if (_pickup_pool == null)
		{
			Debug.LogWarning("pickup pool empty!");
			_pickup_pool = new List<pickup_behavior>();
		}
		
		// At most once per section, the first bonus coin requested after pieces_remaining drops
		// below _daily_challenge_piece becomes the daily challenge pickup. This needs the
		// challenge to be incomplete and a prefab to be set.
		if (t == pickup_type_enum.bonus_coin && !_daily_challenge_pickup_dropped && pieces_remaining < _daily_challenge_piece && !globals.daily_challenge_complete && daily_challenge_pickup_prefab)
		{
			t = pickup_type_enum.daily_challenge;
			_daily_challenge_pickup_dropped = true;
		}
		
		bool reused = false;
		
		// Reuses the first inactive pickup of the same type, resetting it before initializing it
		// at v.
		for (int i = 0; i < _pickup_pool.Count; i++)
		{
			if (reused)
				break;
			
			if (_pickup_pool[i].type == t && !_pickup_pool[i].active)
			{
				_pickup_pool[i].reset();
				_pickup_pool[i].initialize(v, parent_transform);
				reused = true;
			}
		}
		
		if (!reused)
		{
			pickup_behavior pu = null;
			
			// With no free pickup, a new one is made from the matching prefab and added to the
			// pool. The flight, double coin and double bonus coin types take their prefabs from
			// _flight_section. An unsupported type logs a warning and adds nothing.
			switch (t)
			{
				case pickup_type_enum.money:
					pu = Instantiate(money_pickup_prefab) as pickup_behavior;
					break;
				case pickup_type_enum.health:
					pu = Instantiate(health_pickup_prefab) as pickup_behavior;
					break;
				case pickup_type_enum.flight:
					pu = Instantiate(_flight_section.flight_pickup_prefab) as pickup_behavior;
					break;
				case pickup_type_enum.bonus_coin:
					pu = Instantiate(bonus_coin_pickup_prefab) as pickup_behavior;
					break;
				case pickup_type_enum.double_coin:
					pu = Instantiate( _flight_section.coin_pickup_prefab) as pickup_behavior;
					break;
				case pickup_type_enum.double_bonus_coin:
					pu = Instantiate( _flight_section.bonus_coin_pickup_prefab) as pickup_behavior;
					break;
				case pickup_type_enum.daily_challenge:
					pu = Instantiate(daily_challenge_pickup_prefab) as pickup_behavior;
					break;
				default:
					Debug.LogWarning("trying to create unsupported pickup type: " + t.ToString());
					break;
			}

			if (pu != null)
			{
				pu.transform.parent = _pickup_container;
				pu.transform.localScale = Vector3.one;
				
				pu.initialize(v, parent_transform);
				pu.enabled = false;
				_pickup_pool.Add(pu);
			}
		}
	}
	
	/// <summary>
	/// Fires a projectile from start_point toward end_point. It reuses an inactive pooled bullet
	/// with the same type_tag or else instantiates the prefab, and does nothing if any argument is
	/// missing.
	/// </summary>
	public void new_bullet (rush_bullet_behavior projectile_prefab, Transform start_point, Transform end_point)
	{
		if (!projectile_prefab || !start_point || !end_point)
			return;
		
		bool reused = false;
		
		if (_bullet_pool == null)
		{
			_bullet_pool = new List<rush_bullet_behavior>();
		}
		else
		{
			for (int i = 0; i < _bullet_pool.Count; i++)
			{
				if (reused)
					break;
				
				if (!_bullet_pool[i].active && _bullet_pool[i].type_tag == projectile_prefab.type_tag)
				{
					_bullet_pool[i].start_pos = start_point.position;
					_bullet_pool[i].end_pos = end_point.position;
					_bullet_pool[i].transform.rotation = start_point.rotation;
					
					// Reset runs only after the new positions and rotation are set.
					_bullet_pool[i].reset();
					
					reused = true;
				}
			}
		}
		
		if (!reused)
		{
			rush_bullet_behavior p = Instantiate(projectile_prefab) as rush_bullet_behavior;
			p.transform.parent = _pickup_container;
			p.start_pos = start_point.position;
			p.end_pos = end_point.position;
			p.transform.rotation = start_point.rotation;
			
			_bullet_pool.Add(p);
		}
	}
	
	/// <summary>
	/// Deactivating every pooled pickup frees them all for reuse by add_pickup.
	/// </summary>
	private void clear_all_pickups()
	{
		if (_pickup_pool == null || _pickup_pool.Count < 1)
			return;
		
		for (int i = 0; i < _pickup_pool.Count; i++)
		{
			_pickup_pool[i].active = false;
		}
	}
	
	/// <summary>
	/// A pickup is collected when it and its model are active and its centre lies within 1 unit of
	/// the runner, that is, squared distance below 1.
	/// </summary>
	private void update_pickups()
	{
		for (int i = 0; i < _pickup_pool.Count; i++)
		{
			if (_pickup_pool[i].active && _pickup_pool[i].model.active && Vector3.SqrMagnitude(_pickup_pool[i].transform.position - max.transform.position) < 1f)
			{
				_pickup_pool[i].parent_check();
				_pickup_pool[i].get();
			}
		}
	}
	
	/// <summary>
	/// Switches to flight: deactivates the current piece and refills the whole queue with flying
	/// pieces. It sets pieces_remaining from the turbo flight store value, enters the first flying
	/// piece, then snaps the dolly and centres the lane.
	/// </summary>
	private void start_flight()
	{
		flight_mode = true;
		
		clear_all_pickups();
		
		_current_piece.gameObject.SetActiveRecursively(false);
		
		// Each pass retires the front piece while populate_next_piece shifts the queue and appends
		// a flying piece, so after Length passes every slot holds a flying piece.
		for (int i = 0; i < _next_piece.Length; i++)
		{
			_next_piece[0].destroy_soon();
			populate_next_piece(_flight_section.flying_piece);
		}
		
		pieces_remaining = (int)globals.store_item[store_item_type_enum.turbo_flight].total_value;
		
		// Integer Random.Range excludes 1, so the starting coin lane is -1 or 0.
		_flight_section.starting_coin_lane = UnityEngine.Random.Range(-1,1);
		
		_flight_section.coin_spawning = flight_coin_spawning_state_enum.queuing;
		
		
		if (_flight_section.ultralink)
		{
			_flight_section.ultralink.gameObject.SetActiveRecursively(true);
		}
		
		proceed_to_next_piece();
		
		dolly.position = _current_node.transform.position;
		dolly.rotation = _current_node.transform.rotation;
		
		_dolly_target_rot = dolly.eulerAngles.y;
		
		_progress = 0f;
		track = 0;
		
		globals.mission_UI.play_white_flash();
		
		max.flight_model.play_animation("flying_loop");
		
		
		gamecenter_handler.report_achievement(achievement_enum.flight, 1f);
		
		globals.increment_goal_progress(goal_type_enum.flight, 1);
	}
	
	/// <summary>
	/// Leaves flight: all queued flying pieces are destroyed, and the queue is rebuilt with
	/// landing_piece followed by end_piece, compacted to the front.
	/// </summary>
	private void end_flight()
	{
		flight_mode = false;
		
		clear_all_pickups();
		
		_current_piece.gameObject.SetActiveRecursively(false);
		
		for (int i = 0; i < _next_piece.Length; i++)
		{
			_next_piece[i].gameObject.SetActiveRecursively(false);
			Destroy(_next_piece[i].gameObject);
		}
		
		_next_piece = new rush_path_behavior[piece_queue_length];
		populate_next_piece(_flight_section.landing_piece);
		populate_next_piece(end_piece);
		
		while (_next_piece[0] == null)
			shift_down_next_pieces();
		
		// Set to -1 so the decrement in proceed_to_next_piece leaves it below 0. The queue then
		// only shifts, entering the landing piece and then end_piece before the next scene loads.
		pieces_remaining = -1;
		proceed_to_next_piece();
		
		dolly.position = _current_node.transform.position;
		dolly.rotation = _current_node.transform.rotation;
		
		_dolly_target_rot = dolly.eulerAngles.y;
		
		_progress = 0f;
		track = 0;
		
		globals.mission_UI.play_white_flash();
		
		max.start_transforming(max_rush_mode_enum.speed);
	}
	
	void Update ()
	{
		switch (_state)
		{
			case section_state_enum.start:
				#region state start
				
				// Waits while a dialogue or comic is showing. A starting dialogue component's text
				// is handed to the panel once, and the next idle frame starts the run.
				if (!globals.mission_UI.dialogue_panel.showing && !globals.mission_UI.comic_book_active)
				{
					if (GetComponent<starting_dialogue_behavior>() && !GetComponent<starting_dialogue_behavior>().done)
					{
						globals.mission_UI.dialogue_panel.dialogue = GetComponent<starting_dialogue_behavior>().dialogue;
						GetComponent<starting_dialogue_behavior>().done = true;
					}
					else
					{
						globals.full_timescale(true);
						
						
						max.sfx_jukebox.play_from_set("SFX_Unit_Max_Foley_Whoosh_Rush_Start");
						max.return_to_run();
						_state = section_state_enum.running;
						globals.mission_camera.start_changing_focus(default_camera_pos, 0.1f);
					}
				}
				else if (!globals.mission_camera.changing_focus && !max.transform_vfx.IsAlive())
				{
					globals.full_timescale(false);
				}
				
				#endregion
				break;
			case section_state_enum.running:
				#region state running
				
				// While the tutorial arrow or a dialogue is showing (unless input is cut off),
				// full_timescale(false) is held and movement is skipped for the frame.
				if (globals.mission_UI.tutorial_arrow.active)
				{
					globals.full_timescale(false);
				}
				else if (globals.mission_UI.dialogue_panel.showing && !_input_cutoff)
				{
					globals.full_timescale(false);
				}
				else 
				{
					globals.full_timescale(true);
					
					// Flight starts when the runner enters the flying state, and it ends once the
					// flight piece count drops below 0.
					if (max.state == max_rush_state_enum.flying && !flight_mode)
					{
						start_flight();
					}
					else if (flight_mode && pieces_remaining < 0)
					{
						end_flight();
					}
					
					move_dolly();
					
					if (watcher)
					{
						watcher.LookAt(max.transform);
						
						globals.mission_camera.jump_to_focus(watcher);
					}
					
					_coin_pitch_timer += Time.deltaTime;
					
					if (globals.mission_UI.pause_button.clicked || Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.P) || Input.GetKeyDown(KeyCode.Pause))
					{
						globals.pause();
						_state = section_state_enum.paused;
					}
				}
				
				#endregion
				break;
			case section_state_enum.paused:
				#region state paused
				
				if (globals.mission_UI.pause_button.clicked || globals.mission_UI.pause_panel.resume_button.clicked || Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Pause))
				{
					globals.unpause();
					_state = section_state_enum.running;
				}
				else
				{
					globals.mission_UI.pause_panel.check_buttons();
				}
				
				#endregion
				break;
			case section_state_enum.win:
				#region state win
				
				// After a win the runner keeps moving along the track.
				move_dolly();
				
				#endregion
				break;
			case section_state_enum.lose:
				#region state fail
				
				move_dolly();
	
				// Lose runs only once: one final move, then the continue panel is shown and the
				// state leaves lose.
				_state = section_state_enum.loading_next;
				
				globals.mission_UI.continue_panel.active = true;
				
				#endregion
				break;
		}
	}
}
