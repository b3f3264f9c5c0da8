/*
 * Plays or rewinds a comic panel's slide-in tween; the first forward play also starts its sound
 * and music, if set, and later plays do not repeat them.
 */
using UnityEngine;

[RequireComponent(typeof(TweenPosition))]
public class comic_panel_behavior : MonoBehaviour {
	public string sfx;
	public string music;
	
	private TweenPosition _tween;
	private bool _sfx_played = false;
	
	public void play(bool b) {
		if(!_tween)
			_tween = GetComponent<TweenPosition>();
		
		if(!b)
			_tween.Reset();
		
		_tween.Play(b);
		
		if(b && !_sfx_played) {
			if(sfx != string.Empty)
				globals.sound_master.play(sfx);
			
			if(music != string.Empty)
				globals.change_music(music);
			
			_sfx_played = true;
		}
	}
}
