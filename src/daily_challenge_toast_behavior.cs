/*
 * Replays the toast's path tween and plays its sound effect.
 */
using UnityEngine;

public class daily_challenge_toast_behavior : toast_behavior {
	public void show() {
		if(!_tweenpath)
			_tweenpath = GetComponent<tweenpath_behavior>();
		_tweenpath.Replay();
		play_sfx();
	}
}
