/*
 * Shows goal n's localized description with each [x] replaced by its target number, then replays
 * the toast and its sound.
 */
using UnityEngine;

public class goal_toast_behavior : toast_behavior {
	public void show(int n) {
		if(!_tweenpath)
			_tweenpath = GetComponent<tweenpath_behavior>();
		
		string s = Localization.instance.Get("goal description " + globals.current_goal[n].type);
		description_label.text = s.Replace("[x]", globals.current_goal[n].target.ToString());
		
		_tweenpath.Replay();
		play_sfx();
	}
}
