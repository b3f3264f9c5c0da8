/*
 * Holds nine lists of coin templates, one for each lane (left, center, right) and each fence state
 * (empty, jump, slide). laser_fence_behavior adds the lists matching each lane's random fence, so
 * the coins follow a passable route. A fully blocked lane adds none.
 */
using UnityEngine;
using System.Collections.Generic;
[AddComponentMenu("Max Steel/Rush/rush_coin_path_master_list")]

public class rush_coin_path_master_list : MonoBehaviour {
	
	public List<rush_coin_path_template> Left_Empty = new List<rush_coin_path_template>();
	public List<rush_coin_path_template> Left_Jump = new List<rush_coin_path_template>();
	public List<rush_coin_path_template> Left_Slide = new List<rush_coin_path_template>();
	
	public List<rush_coin_path_template> Center_Empty = new List<rush_coin_path_template>();
	public List<rush_coin_path_template> Center_Jump = new List<rush_coin_path_template>();
	public List<rush_coin_path_template> Center_Slide = new List<rush_coin_path_template>();
	
	public List<rush_coin_path_template> Right_Empty = new List<rush_coin_path_template>();
	public List<rush_coin_path_template> Right_Jump = new List<rush_coin_path_template>();
	public List<rush_coin_path_template> Right_Slide = new List<rush_coin_path_template>();
	
}
