/*
 * Holds the scene pieces, pickup prefabs and flight state for a flight section.
 * rush_coin_path_behavior reads and writes starting_coin_lane and coin_spawning so that flight
 * coin trails chain together.
 */
using UnityEngine;

[AddComponentMenu("Max Steel/Rush/flight_section_behavior")]
[RequireComponent(typeof(rush_maingame_behavior))]
public class flight_section_behavior : MonoBehaviour {

	// scene references
	public rush_path_behavior flight_pickup_piece = null;
	public rush_path_behavior flying_piece = null;
	public rush_path_behavior landing_piece = null;
	public pickup_behavior flight_pickup_prefab = null;
	public pickup_behavior coin_pickup_prefab = null;
	public pickup_behavior bonus_coin_pickup_prefab = null;
	public ultralink_behavior ultralink = null;
	
	[HideInInspector]
	public bool flight_pickup_appeared = false;
	[HideInInspector]
	public int starting_coin_lane = 0;
	public float pickup_appear_progress = 0.75f; // how far into the init path does the player have to be
	public float track_width = 5;
	
	[HideInInspector]
	public flight_coin_spawning_state_enum coin_spawning;
}
