/*
 * Each frame, mutes the attached AudioSource while a comic book is active, otherwise following the
 * global sfx mute.
 */
using UnityEngine;

[RequireComponentAttribute(typeof(AudioSource))] 
public class ambient_sound_behavior : MonoBehaviour {
	private AudioSource _audio;

	void Update() {
		if (!_audio) {
			_audio = GetComponent<AudioSource>();
		}
		if (globals.mission_UI && globals.mission_UI.comic_book_active) {
			_audio.mute = true;
	   } else {
			_audio.mute = globals.sfx_muted;
		}
	}
}
