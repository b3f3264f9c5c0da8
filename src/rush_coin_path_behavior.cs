/*
 * Places coin pickups along a template of local offsets, one coin per Invoke, so a trail can
 * appear over time. Start rolls percent_spawn_rate unless the spawn is triggered;
 * laser_fence_behavior calls SpawnCoinsFromTemplate directly. In flight mode, SpawnFlightCoins
 * chains templates so that each trail starts on the lane where the previous one ended, using the
 * flight section's starting_coin_lane and coin_spawning. Positions scale x by half the current
 * track width, then are moved by this object's position and rotation.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Max Steel/Rush/rush_coin_path_behavior")]
public class rush_coin_path_behavior : MonoBehaviour {

    /// <summary>
    /// Random.Range(0,100) returns 0 to 99, so 100 always spawns, 0 never does, and 30 spawns on 30
    /// of 100 rolls.
    /// </summary>
    public int percent_spawn_rate = 100; // raises the chance percentage for this to spawn in a given set
    public bool allow_bonus_coins = true;
	public bool is_triggered_spawn = false;
	public rush_coin_path_template[] templates; // no shortage of memory so go all out
	
	private rush_coin_path_template _template = null;
	private float _spawn_delay = 0;
	private int _spawn_index = 0;
	
	private bool _bIsFlightCoinPath = false;
	
	void Start () {
		//enable this object on a percentage roll
		if (!is_triggered_spawn && Random.Range(0,100) < percent_spawn_rate)
			SpawnRandomCoinTemplate();
	}
	
	public void SpawnRandomCoinTemplate()
	{
		
		if (templates.Length > 0) {
			// The flight path is used only when a flight section exists and flight_mode is on.
			if(globals.rush_maingame._flight_section && globals.rush_maingame.flight_mode)
			{
				SpawnFlightCoins();
			}
			else
			{
				int val = Random.Range(0,templates.Length);
				SpawnCoinsFromTemplate(templates[val]);
			}
		}
	}
	
	public void SpawnFlightCoins()
	{
		switch (globals.rush_maingame._flight_section.coin_spawning)
		{
			case flight_coin_spawning_state_enum.none:
				return;
			case flight_coin_spawning_state_enum.disabled:
				return;
			// Queuing flips the state to spawning but places nothing on this call, so the next
			// path to spawn places coins.
			case flight_coin_spawning_state_enum.queuing:
				globals.rush_maingame._flight_section.coin_spawning = flight_coin_spawning_state_enum.spawning;
				return;
			default:
				List<rush_coin_path_template> usable_flight_coins = new List<rush_coin_path_template>();
				foreach(rush_coin_path_template t in templates)
				{
					// Templates with no locations are skipped. The first location's x sign must
					// match the lane sign: lane -1 accepts x<0, 0 accepts x==0 and 1 accepts x>0.
					if (t.pickupLocations.Count > 0)
					{
						if (globals.rush_maingame._flight_section.starting_coin_lane < 0)
							if (t.pickupLocations[0].x < 0) {
								usable_flight_coins.Add(t);
								continue;
							}
						
						if (globals.rush_maingame._flight_section.starting_coin_lane == 0)
							if (t.pickupLocations[0].x == 0) {
								usable_flight_coins.Add(t);
								continue;
							}
						
						if (globals.rush_maingame._flight_section.starting_coin_lane > 0)
							if (t.pickupLocations[0].x > 0) {
								usable_flight_coins.Add(t);
								continue;
							}
					}
				}
				
				// With no match, nothing spawns and the lane stays unchanged.
				if (usable_flight_coins.Count < 1)
					return;

				// This flag makes DelayedCoinSpawn use the double coin pickup types.
				_bIsFlightCoinPath = true;
				int val = Random.Range(0,usable_flight_coins.Count);
				SpawnCoinsFromTemplate(usable_flight_coins[val]);
				
				// The lane becomes the sign of the last location, so the next trail continues from
				// there. For example, a path ending at x=2 sets the lane to 1.
				if (usable_flight_coins[val].pickupLocations[usable_flight_coins[val].pickupLocations.Count - 1].x < 0)
				{
					globals.rush_maingame._flight_section.starting_coin_lane = -1;
				}else if (usable_flight_coins[val].pickupLocations[usable_flight_coins[val].pickupLocations.Count - 1].x == 0)
				{
					globals.rush_maingame._flight_section.starting_coin_lane = 0;
				}else if (usable_flight_coins[val].pickupLocations[usable_flight_coins[val].pickupLocations.Count - 1].x > 0)
				{
					globals.rush_maingame._flight_section.starting_coin_lane = 1;
				}
				// Once the remaining pieces fit in the queue, flight coins are disabled for the
				// rest of the section.
				if (globals.rush_maingame.pieces_remaining <= globals.rush_maingame.piece_queue_length)
				{
					globals.rush_maingame._flight_section.coin_spawning = flight_coin_spawning_state_enum.disabled;
				}
				return;
		}
	}

	public void SpawnCoinsFromTemplate(rush_coin_path_template template, float delay = 0)
	{
		if (template == null)
		{
			Debug.LogWarning("null coin template");
			return;
		}
		// The template and delay are kept in fields because DelayedCoinSpawn is re-entered through
		// Invoke by name, which passes no arguments.
		_template = template;
		_spawn_delay = delay;
		DelayedCoinSpawn();
		
	}
	
	private void DelayedCoinSpawn()
	{
		if (_template == null || _template.pickupLocations.Count < 1)
			return;
		// The chain stops once every location has had its coin placed.
		if (_spawn_index >= _template.pickupLocations.Count)
			return;

		bool bonus_coin = false;
		// Only the last coin can be a bonus, and only when both this path and the template allow
		// it.
		if (allow_bonus_coins && _template.allow_last_coin_bonus && _spawn_index == _template.pickupLocations.Count - 1)
		{
			bonus_coin = true;
		}
		if (!_bIsFlightCoinPath)
		{
	    	if (bonus_coin)
			{
				globals.rush_maingame.add_pickup(pickup_type_enum.bonus_coin, GetPickupLocation(_template, _spawn_index), transform);
	    	}else{
				globals.rush_maingame.add_pickup(pickup_type_enum.money, GetPickupLocation(_template, _spawn_index), transform);
			}
		}else{ // flight coin cases
			if (bonus_coin) {
				globals.rush_maingame.add_pickup(pickup_type_enum.double_bonus_coin, GetPickupLocation(_template, _spawn_index), transform);
			} else {
				globals.rush_maingame.add_pickup(pickup_type_enum.double_coin, GetPickupLocation(_template, _spawn_index), transform);
			}
		}
    	_spawn_index++;
    	// Each coin schedules the next. With a 0.05 delay, a ten-coin trail finishes about 0.45 s
    	// after the first coin.
    	Invoke( "DelayedCoinSpawn", _spawn_delay );
		
	}
	
	private Vector3 GetPickupLocation(rush_coin_path_template template, int index, float extraOffsetX = 0, float extraOffsetY = 0, float extraOffsetZ = 0)
	{
		// x counts half track widths, so with width 5, x=1 gives 2.5 and x=-2 gives -5.
		float pickupLocationX = (template.pickupLocations[index].x / 2f) * globals.rush_maingame.current_track_width + extraOffsetX;
		float pickupLocationY = template.pickupLocations[index].y + extraOffsetY;
		float pickupLocationZ = template.pickupLocations[index].z + extraOffsetZ;// any meters ahead		
		
		Vector3 loc = new Vector3(pickupLocationX,pickupLocationY, pickupLocationZ);
		// Converts the local offset to a world position using this object's rotation and position.
		return transform.position + transform.rotation * loc;
	}
		
    // To make editing paths easier, draw some gizmos to visualize things
	void OnDrawGizmos ()
	{
		
		
		// Draws every template's points, rotated but with unscaled x, as cubes joined by lines.
		Gizmos.color = Color.yellow;
		Gizmos.DrawSphere(transform.position, 0.1f);

		Vector3 pos1 = new Vector3();
	    Vector3 pos2 = new Vector3();
		if (templates.Length > 0)
		{
			for (int i = 0; i < templates.Length; i++)
			{
				if (templates[i] != null && templates[i].pickupLocations != null && templates[i].pickupLocations.Count > 0)
				{
					for (int j = 0; j < templates[i].pickupLocations.Count - 1; j++)
					{
						Vector3 val1 = transform.rotation * templates[i].pickupLocations[j];
						Vector3 val2 = transform.rotation * templates[i].pickupLocations[j+1];
					
						pos1 = transform.position + val1;
						pos2 = transform.position + val2;
						
						Gizmos.DrawCube(pos1, new Vector3(0.1f, 0.1f, 0.1f));
						Gizmos.DrawLine(pos1, pos2);
					}
						// The last point's cube is drawn after the loop, which draws only each
						// segment's start.
						Gizmos.DrawCube(pos2, new Vector3(0.1f, 0.1f, 0.1f));
				}
			
			}
		}
    } 

}
