/*
 * Plays a float along an animation curve mapped into a min-max range, optionally writing it to one
 * local axis or the uniform scale. Reset puts the time at minus the delay and everything at
 * range.min, and Update advances time and, after the delay, evaluates the curve until the factor
 * reaches 1.
 */
using UnityEngine;

public class tweenpath_behavior : MonoBehaviour {
	
	public tweenpath_behavior copyCurveFrom; 
	public AnimationCurve curve;
	public float_range range;
	
	public float duration;
	public float delay;
	
	public bool autoPlay = true;
	public tweenpath_target_enum target;
	
	private float _time;
	private float _factor;
	private float _value;
	private bool _playing;
	
	public enum tweenpath_target_enum {
		value,
		local_x,
		local_y,
		local_z,
		scale
	}
	
	public float value {
		get { return _value; }
	}
	
	public float factor {
		get{ return _factor; }
	}
	
	public bool playing {
		get { return _playing; }
	}
	
	public void Stop() {
		_playing = false;
	}
	
	public void Play() {
		_playing = true;
	}
	
	public void Replay() {
		Reset();
		_playing = true;
	}
	
	public void Reset() {
		
		// The negative start time makes Update wait delay seconds before anything moves.
		_time = -delay;
		_factor = 0f;
		_value = range.min;
		// Reset leaves playback running only when autoPlay is set; Replay forces it on.
		_playing = autoPlay;
		
		switch(target) {
			case(tweenpath_target_enum.local_x):
				transform.localPosition = new Vector3(range.min, transform.localPosition.y, transform.localPosition.z);
				break;
			case(tweenpath_target_enum.local_y):
				transform.localPosition = new Vector3(transform.localPosition.x, range.min, transform.localPosition.z);
				break;
			case(tweenpath_target_enum.local_z):
				transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, range.min);
				break;			
			case(tweenpath_target_enum.scale):
				transform.localScale = new Vector3(range.min, range.min, range.min);
				break;
		}
	}
	
	void Start () {
		if( copyCurveFrom ) {
			curve = copyCurveFrom.curve;
		}
		Reset();
	}
	
	
	void Update () {
	
		if(!_playing) { return; }
	
		_time += Time.deltaTime;
		
		if(_time > 0f) {
		
			// Lerp clamps its parameter to 0..1, so the factor is elapsed time over duration
			// capped at 1; a zero duration gives infinity, clamped to 1, finishing on the first
			// frame after the delay. With duration 2 and 1 s elapsed the factor is 0.5, and a
			// linear curve over range 0..10 gives value 5.
			_factor = Mathf.Lerp(0f, 1f, (_time) / duration);
			_value = (range.max - range.min) * curve.Evaluate(_factor) + range.min;
			
			switch(target) {
				case(tweenpath_target_enum.local_x):
					transform.localPosition = new Vector3(_value, transform.localPosition.y, transform.localPosition.z);
					break;
				case(tweenpath_target_enum.local_y):
					transform.localPosition = new Vector3(transform.localPosition.x, _value, transform.localPosition.z);
					break;				
				case(tweenpath_target_enum.local_z):
					transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, _value);
					break;				
				case(tweenpath_target_enum.scale):
					transform.localScale = new Vector3(_value, _value, _value);
					break;					
			}
			
			if(_factor >= 1f) {
				_playing = false;
			}
		}
	}
}
