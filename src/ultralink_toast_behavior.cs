/*
 * Announces ultralink n: fetches the tween path on first use, sets the localized found text,
 * replays the tween and plays the sound.
 */
using UnityEngine;


public class ultralink_toast_behavior : toast_behavior {
	

	public void show(int n) {
		if( !_tweenpath ) { _tweenpath = GetComponent<tweenpath_behavior>(); }
		
		description_label.text = Localization.instance.Get("ultralink found " + n.ToString());
		_tweenpath.Replay();

		play_sfx();
		
	}
	
}
