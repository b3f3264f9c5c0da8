using UnityEngine;

// jukebox to play a single music clip at a time

public class music_jukebox_behavior : MonoBehaviour {
	public AudioClip[] music;
	public float max_volume = 1.0f;
	public float fade_speed = 0.25f;

	private float target_volume;
	private float last_volume;
	private float volume_progress;
	private string current_music;

	/// <summary>
	/// Singleton: the first jukebox survives scene loads, and any later copy destroys itself so
	/// only one music track plays.
	/// </summary>
	void Awake () {
		if (!globals.music_jukebox) {
			DontDestroyOnLoad(gameObject);
			globals.music_jukebox = this;
			gameObject.name = "music jukebox";
			
			// Starting at zero volume with the target at max makes Update fade the first clip in.
			volume_progress = 0;
			audio.volume = 0;
			target_volume = max_volume;

			// Recording the preset clip's name lets change_music with that same name keep it
			// playing instead of restarting it.
			if (audio.clip) {
				current_music = audio.clip.name;
			}
		} else {
			Destroy(gameObject);
		}
	}

	void play_by_name( string n ) {
		if (n == string.Empty)
			return;
		
		bool found_it = false;
		for (int i = 0; i < music.Length; i++) {
			if (music[i] != null && music[i].name == n) {
				audio.clip = music[i];
				audio.Play();
				
				target_volume = max_volume;
				found_it = true;
				current_music = n;
				break;		
				}
		}
	
	if (!found_it && globals.jukeboxes_complain) {
		Debug.Log("no music clip found with name: " + n);	
		}
	}

// fade out the music. you can pass it an override on how fast to fade or
// leave it default
public void fade_out( float f = -1 ) {
	target_volume = 0;
	last_volume = audio.volume;
	volume_progress = 0;
	if (f > -1) {
		fade_speed = f;	
		}
	}

// you can call this to change the volume directly...
public void set_volume( float v ) {
	// With progress at 1, Update sets the volume straight to v on the next frame, with no fade.
	volume_progress = 1;
	target_volume = v;
	}

// This gets called with a string that describes the music subset you want
public void change_music( string n, float f=-1 ) {
	
	// is music that's already playing, we dont' really need to do anything
	// just make sure that we're not in a volume fade. so set target to 
	// max volume and last volume to whatever we are volume is right now 
	// so fade just finishes out
	if (current_music == n) {
		target_volume = max_volume;
		last_volume = audio.volume;
		return;
	} else {
// fade the music out. when the volume fade finishes, Update() will notice 
// that and switch the music for us
		if (target_volume != 0) {
			target_volume = 0;
			last_volume = audio.volume;
			volume_progress = 0;			
			}
		
		current_music = n;
	}
	
	// if you passed in a float, use that as the fade speed. once you supply
	// a fade speed, it will override whatver that last one was.
	if (f >= 0) {
		fade_speed = f;	
		}
}

	void Update () {
		if (globals.music_muted) {
			audio.mute = true;
		} else {
		
		audio.mute = false;

			// if we're fading up or down, 
			if (volume_progress < 1) {
				if (fade_speed <= 0) {
					volume_progress = 1;
				} else {
					// fade_speed is the length of a full fade in seconds: with 0.25 at 60 fps,
					// progress reaches 1 after about 15 frames.
					volume_progress += (Time.deltaTime / fade_speed);
				}

				audio.volume = Mathf.Lerp (last_volume, target_volume, volume_progress);

				// is fade down is complete... change the clip to the music
				// that we want, and fade back up
			} else {
				audio.volume = target_volume;
				// Once silent, a wanted name that differs from the loaded clip is loaded;
				// play_by_name raises the target again, so the new track fades up from 0.
				if (target_volume == 0 && (!audio.clip || current_music != audio.clip.name) ) {
					volume_progress = 0;
					last_volume = 0;
					play_by_name(current_music);
				}
			}
		}
	}
}
