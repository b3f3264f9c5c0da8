/*
 * Forwards floor collapse to the balcony dredd fetched in Start and drives a set of beam models,
 * hiding them all at start.
 */
using UnityEngine;

[RequireComponent(typeof(enemy_model_behavior))]
public class super_dredd_behavior : MonoBehaviour {
	
	public balcony_dredd_behavior balcony_dredd;
	
	public animated_model_behavior[] beam;
	
	void collapse_floor() {
		if (balcony_dredd) {
			balcony_dredd.collapse_floor();
		} else {
			Debug.LogWarning("super dredd can not find balcony dredd!");
		}
	}
	
	void beams_play(string anim) {
		// Skips beams already playing anim so they are not restarted mid-animation.
		for (int i = 0; i < beam.Length; i++) {
			if (!beam[i].animation.IsPlaying(anim))
				beam[i].play_animation(anim);
		}
	}
	
	void beams_active(int n) {
		for (int i = 0; i < beam.Length; i++) {
			if (beam[i].gameObject.active != (n>0))
				beam[i].gameObject.SetActiveRecursively(n > 0);
		}
	}
	
	void Start() {
		balcony_dredd = balcony_dredd_behavior.instance;
		beams_active(0);
	}
}
