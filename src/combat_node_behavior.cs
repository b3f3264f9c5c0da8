/*
 * Marks a combat position, holding a reachability list that limits which nodes can be reached from
 * here, and draws those links as editor gizmos.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Max Steel/Combat/combat_node_behavior")]
public class combat_node_behavior : MonoBehaviour {
	
	public GameObject enemy_pos;
	public GameObject camera_pos;
	[HideInInspector] public int number;
	public combat_reticule_behavior reticule;
	
	public GameObject prespawn;
	public bool start_disabled;
	
	public List<combat_node_behavior> reachable_nodes;
	public bool duplex_reachable;
	
	/// <summary>
	/// A null or empty list lets every node be reached. A target flagged duplex_reachable must also
	/// list this node: if B is duplex and its list lacks A, A cannot reach B. duplex_check stops
	/// the reverse check from recursing.
	/// </summary>
	public bool can_reach(combat_node_behavior n, bool duplex_check = false)
	{
		if(n.duplex_reachable && !duplex_check && !n.can_reach(this, true)){
			return false; 
		}
		if(reachable_nodes == null || reachable_nodes.Count < 1){ return true; }
		return (reachable_nodes.IndexOf(n) > -1);
	}
	
	public bool can_reach(int n)
	{
		return can_reach( globals.combat_maingame.node[n], false );
	}
	
	void OnDrawGizmos()
	{
		Gizmos.color = Color.cyan;
		Gizmos.DrawWireSphere(transform.position,1.0f);
		Gizmos.DrawSphere(transform.position,0.1f);
		
		if(enemy_pos)
		{
			Gizmos.color = Color.red;
			Gizmos.DrawSphere(enemy_pos.transform.position,0.1f);
		}
		
		if(reachable_nodes.Count > 0)
		{
			Gizmos.color = Color.green;
			foreach(combat_node_behavior n in reachable_nodes)
			{
				if(n != null){
					Gizmos.DrawLine(transform.position, n.transform.position);
				}
			}
		}
	}
}
