/*
 * Named sound effect sets, plus a jukebox that plays a clip found by name or picked at random from
 * a named set. Nothing plays while the game object is inactive or the matching mute is on: music
 * mute for stinger jukeboxes, sfx mute otherwise.
 */
using UnityEngine;
using System;


[System.Serializable]
public class sfx_set_class: IComparable {
	public string name;
	public sfx_priority_enum priority; // play_all;
	public AudioClip[] sfx;
	
	/// <summary>
	/// -1 means nothing has been picked yet, so the first pick may be any index.
	/// </summary>
	private int _last_sfx = -1;
	
	public AudioClip random_sfx() {
		if (sfx == null || sfx.Length < 1) {
			Debug.Log("empty sfx set referenced: "+name);
			return null;
		}
		
		if (sfx.Length == 1) {
			return sfx[0];			
			}
		
		int guess; 
		// Redraws until the index differs from the last pick, so with two clips the picks
		// alternate.
		do {
			guess = UnityEngine.Random.Range(0, sfx.Length);
		} while (guess == _last_sfx);
		
		_last_sfx = guess;
		
		return sfx[guess];
	}
	
	public int CompareTo(System.Object obj) {
        if (obj == null) return 1;

        sfx_set_class other = obj as sfx_set_class;
      return name.CompareTo (other.name);
	}
}


public class sfx_jukebox_behavior : MonoBehaviour {
	public AudioClip[] sfx;
	public sfx_set_class[] sfx_set;
	public bool oneAtATime;
	
	internal bool stinger_jukebox = false;

	public void play_by_name( string n ) {
		if (!gameObject.active)
			return;

		
		if (stinger_jukebox) {
			if (globals.music_muted) {
				return;
			}
		} else {
			if (globals.sfx_muted) {
				return;
			}
		}
		bool found_it = false;

		for (int i = 0; i < sfx.Length; i++) {
			if (sfx[i] != null && sfx[i].name == n) {
				
				// oneAtATime swaps the source's clip and cuts off what it was playing, while
				// PlayOneShot layers the clip over current sounds.
				if (oneAtATime) {
					audio.clip = sfx[i];
					audio.Play();
				} else {
					audio.PlayOneShot(sfx[i]);
				}
				
				found_it = true;
				break;		
			}
		}
		
		if (!found_it && globals.jukeboxes_complain) {
			Debug.Log("no audioclip found with name: " + n);	
		}
		
	}
	
	
	public void play_from_set( string n ) {
		if (!gameObject.active)
			return;
		
		if (stinger_jukebox) {
			if (globals.music_muted) {
				return;
			}
		} else {
			if (globals.sfx_muted) {
				return;
			}
		}
		
		bool found_it = false;
		for (int i = 0; i < sfx_set.Length; i++) {
			if (sfx_set[i] != null && sfx_set[i].name == n) {
				AudioClip c = sfx_set[i].random_sfx();
				
				if (c!=null) {
					if (oneAtATime) {
						audio.clip = c;
						audio.Play();
					} else {
						audio.PlayOneShot(c);
					}
				}
				
				// A set with no clips still counts as found, so no missing-set message is logged.
				found_it = true;
				
				break;		
			}
		}
		
		if (!found_it && globals.jukeboxes_complain) {
			Debug.Log("no sfx set found with name: " + n);	
		}
		
	}
}
