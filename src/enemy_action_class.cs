/*
 * Serializable data for an enemy action and for a retaliation entry; get_next_action picks the
 * follow-up action name.
 */
using UnityEngine;

[System.Serializable]
public class enemy_action_class
{
	public string name;
	public string animation;
	public enemy_state_enum state;
	
	public GameObject spawn;
	
	public float duration;
	
	public bool invulnerable = false;
	
	public bool disable_node;
	public string start_sfx_set;
	
	public float anim_speed;
	
	public string[] next_action;
	
	
	/// <summary>
	/// Returns "default" with no entries and the single entry when there is one; otherwise it makes
	/// a uniform pick, since Random.Range excludes its int maximum.
	/// </summary>
	public string get_next_action()
	{
		if(next_action == null || next_action.Length < 1){ return "default"; }
		if(next_action.Length == 1){ return next_action[0]; }
		return next_action[Random.Range(0,next_action.Length)];
	}
}

[System.Serializable]
public class retaliation_class
{
	public int threshold;
	public string action;
	
	[HideInInspector] public bool done;
}
