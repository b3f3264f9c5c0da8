/*
 * Activates only the model entry whose index equals the daily challenge progress and deactivates
 * every other entry with its children.
 */
using UnityEngine;

public class daily_challenge_pickup_model_behavior : MonoBehaviour {
	
	public GameObject[] model;

	void Start () {
		// selects the appropriate child
		for(int i = 0; i < model.Length; i ++) {
			model[i].SetActiveRecursively(i == globals.daily_challenge_progress);
		}
	}
}
