using UnityEngine;

/// <summary>
/// Holds the splash screen for splash_time seconds, then loads the main menu. Nothing else leaves
/// the first scene. Update is used rather than Start so a derived scene script can keep its own Start.
/// </summary>
public class splash_screen_behavior : MonoBehaviour {
	public float splash_time = 2f;
	public string next_scene = "ms main menu";
	
	private float _timer = 0f;
	private bool _loading = false;
	
	void Update() {
		if (_loading) { return; }
		_timer += Time.deltaTime;
		if (_timer >= splash_time) {
			_loading = true;
			Application.LoadLevel(next_scene);
		}
	}
}
