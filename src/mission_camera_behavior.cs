using UnityEngine;

[RequireComponent(typeof(UICamera))]
public class mission_camera_behavior : MonoBehaviour {
	private float speed = 1.0f;
	
	/// <summary> Amount of time screen shake lasts </summary>
	public float shake = 0.0f;
	
	/// <summary> Amount the screen shakes </summary>
	public float shake_magnitude = 0.25f;
	
	/// <summary> Whether or not the camera is transitioning to new focus </summary>
	public bool changing_focus {
		get {
			return _changing_focus_factor < 1.0f;
		}
	}
	
	private Transform _target_transform; // where the camera is moving towards
	private float _changing_focus_factor = 1.0f;
	
	private Vector3 old_pos;
	private Quaternion old_rot;
	
	void Awake() {
		// Only the first camera becomes the global instance; any later one destroys its own
		// GameObject.
		if(!globals.mission_camera) { // static instance doesn't exist
			globals.mission_camera = this; // initialize
			if(globals.iphone4 && GetComponent<Skybox>()) GetComponent<Skybox>().enabled = false;
			RenderSettings.fogColor = camera.backgroundColor;
		} else { // static instance exists
			Destroy(gameObject); // Delete yourself.
		}
	}
	
	/// <summary> Move gracefully toward set point </summary>
	public void start_changing_focus(Transform t, float s = 1) {
		// Asking for the current target again is ignored, so a transition in progress is not
		// restarted from its midpoint.
		if(_target_transform == t) return;
		
		_changing_focus_factor = 0.0f;
		_target_transform = t;
		
		// The start pose is stored so the Lerp and Slerp below interpolate from a fixed origin
		// instead of from the moving camera.
		old_pos = transform.position;
		old_rot = transform.rotation;
		
		speed = s;
	}

	/// <summary> Setup instantaneous transition </summary>
	public void jump_to_focus(Transform t) {
		_changing_focus_factor = 1.0f;
		transform.position = t.position;
		transform.rotation = t.rotation;
		_target_transform = t;
	}
	
	/// <summary>
	/// Clearing the target makes LateUpdate return early, so shake and sound-listener following
	/// also stop.
	/// </summary>
	public void reset() {
		transform.position = Vector3.zero;
		transform.rotation = Quaternion.identity;
		_target_transform = null;
	}
	
	void LateUpdate() {
		if(!_target_transform) return;
		
		if(_changing_focus_factor < 1.0f) {
			if(transform.position == _target_transform.position && transform.rotation == _target_transform.rotation){
				_changing_focus_factor = 1.0f;
			} else {
				
				if(speed == 0.0f) { // don't divide by zero
					_changing_focus_factor = 1.0f;
				} else {
					// speed is the duration in seconds: with speed 2 at 60 fps the factor grows
					// about 0.0083 per frame and reaches 1 after 2 seconds.
					_changing_focus_factor += Time.deltaTime/speed; // change_over_time		
				}
				
				transform.position = Vector3.Lerp(old_pos,_target_transform.position,_changing_focus_factor);
				transform.rotation = Quaternion.Slerp(old_rot,_target_transform.rotation,_changing_focus_factor);
				
			}
			
		} else {
			transform.position = _target_transform.position;
			transform.rotation = _target_transform.rotation;
		}
		
		// Shake does not count down while time is paused at timeScale 0.
		if(shake > 0 && Time.timeScale > 0) {
			shake -= Time.deltaTime;
			// Shake strength is capped at full magnitude while more than one second remains, then
			// fades linearly: 0.5 s left gives half of shake_magnitude.
			float m = shake > 1 ? 1 : shake;
			transform.position += Random.insideUnitSphere*shake_magnitude*m;
		}
		
		// The sound master follows the camera after shake is applied, so audio is placed at the
		// final camera position.
		if(globals.sound_master) globals.sound_master.transform.position = transform.position;
	}
}
