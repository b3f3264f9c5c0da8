/*
 * Runs a paged comic. The book is placed at minus the current page's local position so that page
 * sits at the origin, and each click advances one panel on the active page. When a page reports
 * done, the book slides to the next page over page_move_speed seconds of real time; after the last
 * page, or on the skip button or Escape, the comic UI is torn down and the level music restarts.
 */
using UnityEngine;

public class comic_book_behavior : MonoBehaviour {
	public UIRoot comic_ui;
	public button_behavior button;
	public button_behavior skip_button;
	
	public TweenScale loading_tween;
	public TweenScale tap_tween;
	
	public comic_page_behavior[] page;
	
	public float page_move_speed = 0.25f;
	public string close_sfx = "Speech_Max_Turbo_Speed";
	
	private int _current_page = 0;
	private Vector3 _old_pos;
	private Vector3 _target_pos;
	private float _move_progress = 1;
	private float _previous_time;
	
	private bool _back_button_pressed = false;
	
	public bool active {
		get {
			return gameObject.active;
		}
	}
	
	void Start() {
		if(globals.mission_UI) {
			globals.mission_UI.comic_book = this;
		}
		
		// Negating the first page's position centres it; Update's Lerp uses the same negation for
		// later pages.
		transform.localPosition = -page[0].transform.localPosition;
		for(int i=0; i<page.Length; i++) {
			page[i].active = false;
		}
		
		if(skip_button) {
			// can't skip until page 2!
			skip_button.active = false;
		}
	}
	
	private void close_comic() {
		// flash white to break up the wall of brown
		if(globals.mission_UI)
			globals.mission_UI.play_white_flash();
		
		// restart the level music
		if(globals.current_section != null)
			globals.change_music(globals.current_section.music);
			
		comic_ui.gameObject.SetActiveRecursively(false);

		if(close_sfx != string.Empty)
			globals.sound_master.play(close_sfx);
		
		Destroy(comic_ui.gameObject);
	}
	
	private void Update () {
		if(_move_progress < 1) {
			// Real time keeps the slide moving even when timeScale is zero; with page_move_speed
			// 0.25 and 0.05 s frames, progress grows by 0.2 per frame, so a slide takes about five
			// frames.
			float delta_time = Time.realtimeSinceStartup - _previous_time;
			_previous_time = Time.realtimeSinceStartup;
			_move_progress += delta_time / page_move_speed;
			transform.localPosition = Vector3.Lerp(-_old_pos, -_target_pos, _move_progress);
		}
		else {
			// give it a sec before allowing taps
			page[_current_page].active = true;
		}
		
		// update page
		if(_current_page < page.Length) {
			// A page is activated only after the slide has finished, so clicks are ignored while
			// the book is moving.
			if(page[_current_page].active) {
				if(button.clicked) {
					page[_current_page].advance_panel();
					if(page[_current_page].done) {
						_old_pos = page[_current_page].transform.localPosition;
						_current_page++;
						if(_current_page < page.Length) {
							_target_pos = page[_current_page].transform.localPosition;
							_move_progress = 0;
							_previous_time = Time.realtimeSinceStartup;
						}
						else {
							// last page, so end the comic
							close_comic();
						}
					}
				}
			}
		}
		
		// global input
		if(Input.GetKeyDown(KeyCode.Escape)) {
			// Escape is latched in _back_button_pressed, so an earlier press still skips once the
			// skip button is active.
			_back_button_pressed = true;
		}
		if(skip_button && skip_button.active) {
			// skip button
			if(skip_button.clicked || _back_button_pressed) {
				close_comic();
				globals.sound_master.play("SFX_UI_Main_Menu_Button_Skip");			
			}
		}
	}
}
