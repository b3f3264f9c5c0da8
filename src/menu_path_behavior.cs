using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A camera path of the main menu: the nodes in travel order, the first being where the path
/// starts. normalized_speed is the seconds each world unit of a leg takes.
/// </summary>
public class menu_path_behavior : MonoBehaviour {
	public List<Transform> node;
	public float normalized_speed = 0.2f;
	
	public Transform last_node {
		get { return node[node.Count-1]; }
	}
}
