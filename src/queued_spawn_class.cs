/*
 * Serializable pairing of a prefab with the combat node it spawns on.
 */
using UnityEngine;


[System.Serializable]
public class queued_spawn_class {
    public GameObject         prefab;
	public combat_node_behavior node;
}
