/*
 * Holds one enemy's grapple settings that enemy_behavior reads: the hp threshold, a one-shot done
 * flag, the challenge panel's difficulty and time limit, and the three action names.
 * spawn_coin_fountain pays out reward as coins.
 */
using UnityEngine;

[RequireComponent(typeof(enemy_behavior))]
[AddComponentMenu("Max Steel/Combat/enemy_grapple_behavior")]
public class enemy_grapple_behavior : MonoBehaviour {
	public coin_fountain_behavior coin_fountain_prefab;
	
	[HideInInspector] public bool done;
	public int threshold = 1;
	public int difficulty = 3;
	public float time_limit = 5;
	public string start_action = "grapple start";
	public string grappling_action = "grappling";
	public string win_action = "grapple win";
	
	public int reward = 100;
	
	public void spawn_coin_fountain()
	{
		if (reward <= 0 || !coin_fountain_prefab)
			return;
			
		if (coin_fountain_prefab && !globals.iphone4)
		{
			coin_fountain_behavior cfb = Instantiate(coin_fountain_prefab) as coin_fountain_behavior;
		   cfb.spawn(transform, reward);
		}
	}
}
