using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One waypoint of a rush piece. track_blocked holds the left, centre and right lanes; speed
/// scales the run along the segment that starts here.
/// </summary>
public class rush_node_behavior : MonoBehaviour {
	public bool[] track_blocked = new bool[3];
	public bool input_cutoff = false;
	public float speed = 1f;
	
	private List<rush_hazard_behavior> _hazard = new List<rush_hazard_behavior>();
	
	public void add_hazard(rush_hazard_behavior h) {
		_hazard.Add(h);
	}
	
	/// <summary>
	/// Called when Max reaches this node: every hazard that guards it checks where he is.
	/// </summary>
	public void trigger() {
		for (int i = 0; i < _hazard.Count; i++) {
			if (_hazard[i]) { _hazard[i].trigger(); }
		}
	}
}
