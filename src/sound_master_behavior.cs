using UnityEngine;

public class sound_master_behavior : MonoBehaviour {
	public sfx_set_class[] sfx_set;
	
	/// <summary>
	/// Singleton: the first sound master persists across scenes, and any later copies destroy
	/// themselves.
	/// </summary>
	void Awake () {
		if (globals.sound_master) {
			Destroy(gameObject);
			
		} else {
			globals.sound_master = this;
			DontDestroyOnLoad(gameObject);
		}
	}
	
	public void play(string set, GameObject target=null) {
		if (globals.sfx_muted) {
			return;
		}		
	
		if (sfx_set == null || sfx_set.Length < 1) {
			Debug.Log(name + " has no sfx sets");
			return;
		}

		// With no target, the sound plays from the sound master's own object.
		if (target == null) {
			target = gameObject;
		}
		
		// Targets without an AudioSource get one added and configured once, on their first sound.
		if (!target.audio) {
			target.AddComponent<AudioSource>();
			
			// no point in letting the audiosource start playing on its own,
			// so we turn that off and do the manual work in code instead.
			target.audio.playOnAwake = false;
			
			//these 3d attributes make no sense, so we just hard code in the code instead of string it together in the gameobject prefabs.
			target.audio.rolloffMode = AudioRolloffMode.Linear;
			target.audio.maxDistance = globals.AUDIO_SOURCE_MAX_DISTANCE;
		}
		
	
		bool found_it = false;
		for (int i = 0; i < sfx_set.Length; i++) {
			if (sfx_set[i] != null && sfx_set[i].name == set) {
				AudioClip c = sfx_set[i].random_sfx();
				
				if (c!=null) {
					// play_all overlaps sounds, stop_previous cuts off the current sound, and
					// keep_previous drops the new sound while the target is still playing.
					switch (sfx_set[i].priority) {
						case sfx_priority_enum.play_all: {
							target.audio.PlayOneShot(c);
							break;
						}
						
						case sfx_priority_enum.stop_previous: {
							target.audio.Stop();
							target.audio.clip = c;
							target.audio.Play();
							break;
						}
						
						case sfx_priority_enum.keep_previous: {
							if (!target.audio.isPlaying) {
								target.audio.clip = c;
								target.audio.Play();
								}
							break;
						}
					}
				}
				
				found_it = true;
				
				break;		
			}
		}
		
		if (!found_it && globals.jukeboxes_complain) {
			Debug.Log("no sfx set found with name: " + set);	
		}
		
	}
}
