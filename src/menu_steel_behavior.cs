/*
 * Drives the hero model on the main menu. While the home camera view is shown and supercharge
 * isn't ready, it counts down and crossfades to the next idle-break clip in turn. It also plays
 * the minigame clips. minigame_mode switches the minigame object and its looping clip on or off,
 * return_to_main_menu works as a one-shot flag, and result clips restart the idle countdown.
 */
using UnityEngine;

public class menu_steel_behavior : MonoBehaviour {
	public animated_model_behavior model;
	public main_menu_behavior main_menu;
	public button_behavior button;
	public float idle_break_freq = 5.0f;
	public string[] idle_break_anims;
	public int current_idle_break = 0;
	private  float _idle_break_countdown;
	
	private bool _minigame_mode;
	public robro_minigame_behavior minigame;
	public string minigame_anim;
	public string minigame_lose_anim;
	public string minigame_win_anim;
	public string minigame_perfect_anim;
	public string minigame_miss_anim;
	public string[] minigame_success_anim; // combo success
	
	public bool minigame_mode { 
		set { 
			// Repeated sets with the same value are ignored, so the minigame is reset only when
			// the mode actually switches on.
			if(_minigame_mode == value) return;
			minigame.gameObject.SetActiveRecursively(value);
			if(value) {
				model.play_animation(minigame_anim); 
				minigame.reset();
			} else {
				model.stop_animation(minigame_anim);
			}
			_minigame_mode = value;
		}
	}
	
	/// <summary>
	/// Reading returns the pending request and clears it; any assignment, whatever its value,
	/// raises the request.
	/// </summary>
	public bool return_to_main_menu {
		get { 
			bool b = _return_to_main_menu;
			_return_to_main_menu = false;
			return b;
		}
		set { _return_to_main_menu = true; }
	}
	private bool _return_to_main_menu;
	
	void Start() {
		_idle_break_countdown = idle_break_freq;
		// Update advances the index before it plays a clip, so the first idle break shown is the
		// one after this random start.
		current_idle_break = Random.Range(0,idle_break_anims.Length);
		// Idle breaks sit on layer 2, the minigame loop and result clips on 3, and the miss and
		// combo success clips on 4, so the higher layers override the lower ones.
		foreach(string a in idle_break_anims) model.animation[a].layer = 2;
		
		model.animation[minigame_anim].layer = 3;
		
		model.animation[minigame_lose_anim].layer = 3;
		model.animation[minigame_win_anim].layer = 3;
		model.animation[minigame_perfect_anim].layer = 3;
		model.animation[minigame_miss_anim].layer = 4;

		for(int i = 0; i < minigame_success_anim.Length; i++) {
			model.animation[minigame_success_anim[i]].layer = 4;
		}
		
		
		// Setting the field to true first gets past the setter's equality check, so assigning
		// false actually hides the minigame and stops its clip at startup.
		_minigame_mode = true;
		minigame_mode = false;
		minigame.steel = this;
	}
	
	public void play_minigame_miss() {
		model.play_animation(minigame_miss_anim);
	}
	public void play_minigame_success(int n) { // from combo meter
		// With no success clips configured, nothing plays.
		if(minigame_success_anim.Length < 1) return;
		
		// selection is ad-hoc. Finishers probably go at the end, so if the player overextends
		// they get one of those.
		if(n < 0) n = 0;
		else if(n > minigame_success_anim.Length-1) n = minigame_success_anim.Length-1;
		
		// With three success clips, n = 5 is clamped to 2 and n = -1 to 0.
		model.play_animation(minigame_success_anim[n]);
	}
	public void play_minigame_result_anim(steel_minigame_result_enum a) {
		switch(a) {
			case steel_minigame_result_enum.lose:
				model.play_animation(minigame_lose_anim);
				break;
			case steel_minigame_result_enum.win:
				model.play_animation(minigame_win_anim);
				break;
			case steel_minigame_result_enum.perfect:
				model.play_animation(minigame_perfect_anim);
				break;
		}
		// The countdown restarts even for a result value that matches no case, which delays the
		// next idle break by a full interval.
		_idle_break_countdown = idle_break_freq;
	}

	public bool playing_minigame_result_anim() {
		if(model.animation.IsPlaying(minigame_lose_anim)) return true;
		if(model.animation.IsPlaying(minigame_win_anim)) return true;
		if(model.animation.IsPlaying(minigame_perfect_anim)) return true;
		return false;
	}
	
	void Update() {
		// Away from the home camera view, the button stays hidden and the idle countdown does not
		// advance.
		if(main_menu.current_camera_pos != main_menu_camera_pos_enum.home) {
			button.active = false;
			return;
		}
		
		// While supercharge is ready, the button shows and the idle-break countdown is paused.
		if(globals.supercharge_ready) { 
			button.active = true; 
			return;
		}
		
		button.active = false; // hide during idle anims, minigame, or any time supercharge isn't ready
		
		// The countdown is also paused while an idle break or a minigame result clip is playing.
		if(model.animation.IsPlaying(idle_break_anims[current_idle_break]) || playing_minigame_result_anim()) {
			button.active = false;
			return;
		}
		
		_idle_break_countdown -= Time.deltaTime;
		
		// With idle_break_freq at 5, a break starts after about five seconds of eligible time;
		// with three clips and index 2, the next one played is index 0.
		if(_idle_break_countdown < 0) {
			current_idle_break ++;
			current_idle_break %= idle_break_anims.Length;
			model.animation.CrossFade(idle_break_anims[current_idle_break],0.25f);
			_idle_break_countdown = idle_break_freq;
		}
		
	}
}
