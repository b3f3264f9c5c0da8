/*
 * Slides a drawer open and closed with a TweenPosition, toggling on each click of its button and
 * playing the matching open or close sound.
 */
using UnityEngine;

[RequireComponent(typeof(TweenPosition))]
public class button_drawer_behavior : MonoBehaviour {
	public button_behavior button;
	public string open_sfx;
	public string close_sfx;
	
	private TweenPosition _tween;
	
	public bool active {
		set {
			// Repeated sets to the current state return early, so an already visible drawer is not
			// rewound.
			if(gameObject.active == value)
				return;
			gameObject.SetActiveRecursively(value);
			// Activation clears _open and restarts the tween playing in reverse, so the drawer's
			// position agrees with its closed state.
			if(value == true) {
				_open = false;
				if(!_tween)
					_tween = GetComponent<TweenPosition>();
				_tween.Play(true);
				_tween.Reset();
				_tween.Play(false);
			}
		}
	}
	
	public float to_x {
		get {
			if(!_tween)
				_tween = GetComponent<TweenPosition>();
			return _tween.to.x;
		}
		set {
			if(!_tween)
				_tween = GetComponent<TweenPosition>();
			_tween.to = new Vector3(value, _tween.to.y, _tween.to.z);
		}
	}
	
	public void close() {
		_open = false;
		if(!_tween)
			_tween = GetComponent<TweenPosition>();
		_tween.Play(_open);
		globals.sound_master.play(close_sfx);
	}
	
	private bool _open;
	private void Update () {
		if(!_tween)
			_tween = GetComponent<TweenPosition>();		
		if(button.clicked) {
			_open = !_open;
			_tween.Play(_open);
			globals.sound_master.play( _open ? open_sfx : close_sfx );
		}
	}
}
