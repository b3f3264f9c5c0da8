using UnityEngine;
using System.Collections.Generic;
[AddComponentMenu("Max Steel/Rush/laser_fence_behavior")]
[RequireComponent(typeof(rush_hazard_behavior))]
public class laser_fence_behavior : MonoBehaviour {
	

	[HideInInspector]
	public GameObject[] fence_model; // this array holds the effect colliders of the blocks
	[HideInInspector]
	public GameObject[] block_indicator; // this array holds their blocking indicators and collidesr
	public bool bRandomizeHazard = false;

	public int max_lanes_empty = 0;
	public int max_lanes_blocked = 2;
	
	public rush_coin_path_behavior coin_path;
	
	public rush_coin_path_master_list coin_path_master;
	
	private List<rush_coin_path_template> _valid_coin_paths;
	
	private bool _bCoinsSpawned = false; // guard to enable firing off this function once and only once
	// 0 1 2
	// 3 4 5
	// 6 7 8
	
	void Start () {
		_valid_coin_paths = new List<rush_coin_path_template>();
		
		if (fence_model == null || fence_model.Length <= 0)
		{
			return;
		}
	
		// Assumes both arrays hold at least nine entries.
		for (int i = 0; i < 9; i++)
		{
			fence_model[i].SetActiveRecursively(false); //turn off the beam effects to allow random setup
			block_indicator[i].SetActiveRecursively(false); // turn off the blockers and them too
		}
		
		rush_hazard_behavior hazard = GetComponent<rush_hazard_behavior>();
		
		if (hazard != null)
		{
			if (bRandomizeHazard)
			{ // add in round robin randomness across all three piece ends
				coin_path.templates = new rush_coin_path_template[0];
				
				// Accumulates the sum of the random values but is never read afterwards.
				int counter = 0; //this is to keep track of how many lanes are currently blocked
				
				int next_val_min = 0;
				// With zero empty lanes allowed, the value 0 (empty column) is never rolled.
				if (max_lanes_empty < 1) //if no empty lanes, guarentee a block
				{
					next_val_min = 1;
				}
				
				int next_val_max = 4;
				int empty_counter = 0;
				int block_counter = 0;
				for (int i = 0; i < 3; i++)
				{
					// Range with ints excludes the max, so values are 0..3 and become 1..3 or 0..2
					// after the bounds change.
					int val = Random.Range(next_val_min, next_val_max);
					counter += val;
					
					switch (val)
					{ // four possiblities -- three fence model configurations and nothing at all
					case 0: // nothing
						hazard.danger_position[i] = false;
						hazard.danger_position[i+3] = false;
						hazard.danger_position[i+6] = false;
						empty_counter++;
						// Bounds only change for later columns, so the limits apply after the
						// first column has been rolled.
						if (empty_counter >= max_lanes_empty) {
							next_val_min = 1; // set lower bound on random equal to one so that there MUST be a block on next pass
						}
						if (coin_path_master)
						{
							if (i == 0)
							{
								_valid_coin_paths.AddRange(coin_path_master.Left_Empty);
							}else if (i == 1)
							{
								_valid_coin_paths.AddRange(coin_path_master.Center_Empty);
							}else if (i == 2)
							{
								_valid_coin_paths.AddRange(coin_path_master.Right_Empty);
							}
						}
						break;
						
					case 1: // bottom + center
						hazard.danger_position[i] = false;
						hazard.danger_position[i+3] = true;
						hazard.danger_position[i+6] = true;
						if (coin_path_master)
						{
							if (i == 0)
							{
								_valid_coin_paths.AddRange(coin_path_master.Left_Jump);
							}else if (i == 1)
							{
								_valid_coin_paths.AddRange(coin_path_master.Center_Jump);
							}else if (i == 2)
							{
								_valid_coin_paths.AddRange(coin_path_master.Right_Jump);
							}
						}
						break;
						
					case 2: // top + center
						hazard.danger_position[i] = true;
						hazard.danger_position[i+3] = true;
						hazard.danger_position[i+6] = false;
						if (coin_path_master)
						{
							if (i == 0)
							{
								_valid_coin_paths.AddRange(coin_path_master.Left_Slide);
							}else if (i == 1)
							{
								_valid_coin_paths.AddRange(coin_path_master.Center_Slide);
							}else if (i == 2)
							{
								_valid_coin_paths.AddRange(coin_path_master.Right_Slide);
							}
						}
						break;
						
					case 3: // everything
						hazard.danger_position[i] = true;
						hazard.danger_position[i+3] = true;
						hazard.danger_position[i+6] = true;
						
						block_counter++;
						// Lowering the max to 3 rules out value 3 (a full block) for the remaining
						// columns.
						if (block_counter >= max_lanes_blocked)
						{
							next_val_max = 3; // set next_val_max to 3 to avoid more full blocks
						}
						break;
					}
				}
			}
			
			for (int i = 0; i < 3; i++)
			{
				bool done = false;
				// The top beam always turns on the centre beam too; bottom and top together with
				// centre make a full column.
				if (hazard.danger_position[i])
				{
					fence_model[i].SetActiveRecursively(true);
					if (hazard.danger_position[i+6])
					{
						fence_model[i+3].SetActiveRecursively(true);
						fence_model[i+6].SetActiveRecursively(true);
					}
					else
					{
						fence_model[i+3].SetActiveRecursively(true);
					}
					done = true;
				}
				if (hazard.danger_position[i+6] && !done)
				{
					fence_model[i+6].SetActiveRecursively(true);
					fence_model[i+3].SetActiveRecursively(true);
					done = true;
				}
				if (hazard.danger_position[i+3] && !done)
				{
					fence_model[i+3].SetActiveRecursively(true); // this innermost one is the default for this particular group
				}
			}
		}
	}
	
	public bool block_indicators_visible
	{
		set { 
			if (value)
			{
				//enable block indicators
				for (int i = 0; i < 3; i++)
				{
					// A full column shows only the centre indicator; otherwise the indicator goes
					// on the lane opposite the beam, the lane the player must use.
					if (fence_model[i].active && fence_model[i+3].active && fence_model[i+6].active)
					{
						block_indicator[i+3].SetActiveRecursively(true); // make center block indicator active for full metal jacket fences
					}else if (fence_model[i].active) // turn the bottom indicator on for top hazard
					{
						block_indicator[i].SetActiveRecursively(true);
					} else if (fence_model[i+6].active) // turn the top indicator on for bottom hazard
					{
						block_indicator[i+6].SetActiveRecursively(true);
					}
				}
				// Coins spawn only on the first reveal, and only for randomized fences where coin
				// paths were collected.
				if (!_bCoinsSpawned && _valid_coin_paths != null && _valid_coin_paths.Count > 0)
				{
					coin_path.SpawnCoinsFromTemplate(_valid_coin_paths[Random.Range(0,_valid_coin_paths.Count)],0.05f);
					_bCoinsSpawned = true;
				}
			}else{
				for (int i = 0; i < 9; i++)
				{
					block_indicator[i].SetActiveRecursively(false);
				}
			}
		}
	}
}
