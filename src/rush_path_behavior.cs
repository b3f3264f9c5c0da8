using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The root of one track piece of a rush. Its nodes are in travel order: node 0 sits at the
/// piece's origin and the last node is where the next piece is attached.
/// </summary>
public class rush_path_behavior : MonoBehaviour {
	public List<rush_node_behavior> node;
	
	/// <summary>
	/// Seconds a piece left behind lingers before it is destroyed.
	/// </summary>
	public float destroy_delay = 1f;
	
	public rush_node_behavior last_node {
		get { return node[node.Count-1]; }
	}
	
	public void destroy_soon() {
		Destroy(gameObject, destroy_delay);
	}
}
