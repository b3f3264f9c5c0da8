/*
 * Sets up a rush running section when the scene starts. It registers the component in globals and
 * creates child containers for track pieces and pooled pickups. It fills the pickup pool and
 * builds the queue of upcoming pieces, starting from start_piece. Once the first piece is current,
 * it snaps the dolly to that piece's first node, seats the runner on the dolly, and resets
 * progress, score, heading and coin pitch before triggering the node.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[AddComponentMenu("Max Steel/Rush/rush_maingame_behavior")]
public partial class rush_maingame_behavior : mission_section_behavior 
{  
	public List<rush_path_behavior> intro_piece_prefabs;
	public rush_path_behavior[] piece_prefab;
	public rush_path_behavior start_piece;
	public rush_path_behavior end_piece;
	public rush_path_behavior safe_piece;
	
	public pickup_behavior money_pickup_prefab;
	public pickup_behavior bonus_coin_pickup_prefab;
	public pickup_behavior health_pickup_prefab;
	public pickup_behavior daily_challenge_pickup_prefab;
	
	public rush_bullet_behavior bullet_prefab;
	
	public Transform watcher;
	
	void Start ()
	{
		globals.rush_maingame = this;
		
		if (!safe_piece)
			Debug.LogWarning("Warning! No safe piece in " + Application.loadedLevelName);
		
		_flight_section = gameObject.GetComponent<flight_section_behavior>();
		
		start_section();
		
		if (watcher)
			globals.mission_camera.jump_to_focus(watcher);
		
		_starting_pieces_remaining = pieces_remaining + 1;//+1 counts the end
		
		// Track pieces are parented here, and populate_next_piece places a piece at this
		// container's origin whenever the queue's last slot is empty.
		GameObject t = new GameObject();
		t.name = "piece container";
		_piece_container = t.transform;
		_piece_container.parent = transform;
		_piece_container.localPosition = Vector3.zero;
		_piece_container.localRotation = Quaternion.identity;
		
		GameObject s = new GameObject();
		s.name = "pickup container";
		_pickup_container = s.transform;
		_pickup_container.parent = transform;
		_pickup_container.localPosition = Vector3.zero;
		_pickup_container.localRotation = Quaternion.identity;
		
		
		// Must come after the pickup container exists, because every prespawned pickup is parented
		// to it.
		prespawn_pickups(money_pickup_prefab, 50);
		prespawn_pickups(bonus_coin_pickup_prefab,5);
		
		if (_flight_section && _flight_section.coin_pickup_prefab)
		{
			prespawn_pickups(_flight_section.coin_pickup_prefab,30);
			prespawn_pickups(_flight_section.bonus_coin_pickup_prefab,5);
		}
		
		// Integer Random.Range excludes the max, so with the default 5..15 range the value is 5 to
		// 14.
		_daily_challenge_piece = UnityEngine.Random.Range(daily_challenge_piece_range.min, daily_challenge_piece_range.max);
		
		_next_piece = new rush_path_behavior[piece_queue_length];
		// With the default queue length of 2, start_piece lands in slot 1. The loop then shifts it
		// to slot 0 and appends the next intro or random piece, so proceed_to_next_piece makes
		// start_piece current.
		populate_next_piece(start_piece);
		
		while (_next_piece[0] == null)
			populate_next_piece();
		
		proceed_to_next_piece();
		
		dolly.position = _current_node.transform.position;
		dolly.rotation = _current_node.transform.rotation;
		
		max.transform.parent = dolly;
		max.transform.localPosition = Vector3.zero;
		max.transform.localRotation = Quaternion.identity;
		
		max.exit_combat_transform();
		
		globals.section_progress = 0f;
		_progress = 0f;
		_score_point = 0f;
		
		_dolly_drot = 0f;
		_dolly_target_rot = dolly.eulerAngles.y;
		
		_coin_pitch = 0;
		
		globals.mission_UI.turbo_button_panel.showing = false;
		
		globals.mission_UI.play_white_flash();
		
		if (globals.iphone4)
			globals.mission_UI.crosspad_active = true;
		
		globals.mission_UI.show_comic_book_skip_button();
		
		_current_node.trigger();
	}
}
