/*
 * Reveals a comic page's panels one at a time: activating the page rewinds every panel and shows
 * the first, each advance_panel call plays the next, and a call after the last panel marks the
 * page done.
 */
using UnityEngine;

public class comic_page_behavior : MonoBehaviour {
	public comic_panel_behavior[] panel;
	
	private int _next_panel = 0;
	private bool _done = false;
	
	public bool active {
		get {
			return gameObject.active;
		}
		set {
			if(gameObject.active == value)
				return;
			gameObject.SetActiveRecursively(value);
			if(value) {
				for(int i=0; i<panel.Length; i++) {
					panel[i].play(false);
				}
				advance_panel();
			}
		}
	}
	
	public bool done {
		get {
			return _done;
		}
	}
	
	public void advance_panel() {
		if(_next_panel < panel.Length) {
			globals.sound_master.play("SFX_UI_Main_Menu_Button_Skip");
			panel[_next_panel].play(true);
			_next_panel++;
		}
		else {
			_done = true;
			globals.sound_master.play("SFX_UI_Main_Menu_Button_Skip");
			globals.sound_master.play("Page_Any_Close");
		}
	}
}
