/*
 * Steps through a list of dialogue entries. Assigning dialogue rewinds to before the first entry,
 * slides the panel in and shows the first entry, and each click on the mission darkener shows the
 * next one. Each entry picks the matching portrait and its background color, mirrors the frame and
 * moves the message for right-side speakers, and looks up localized text; after the last entry the
 * panel slides out.
 */
using UnityEngine;
using System;

[Serializable]
public class dialogue_portrait_class {
	public dialogue_speaker_enum character;
	public UISprite sprite;
	
	/// <summary>
	/// A bg_color with zero alpha leaves the panel background unchanged when this portrait is
	/// chosen.
	/// </summary>
	public Color bg_color = new Color(0, 255 / 255.0f, 155 / 255.0f);
	
	public bool active {
		set {
			sprite.gameObject.active = value;
		}
	}
}

public class dialogue_panel_behavior : MonoBehaviour {
	public GameObject frame;
	public UISprite background;
	public dialogue_portrait_class[] portrait;
	public UILabel message;
	
	public float message_x_left;
	public float message_x_right;
	
	public bool main_menu_dialogue = false;
	
	private dialogue_entry_class[] _dialogue;
	private int _page = 0;
	
	private TweenPosition _tween;
	private bool _showing = false;
	
	public dialogue_speaker_enum speaker {
		set {
			gameObject.SetActiveRecursively(true);
			foreach(dialogue_portrait_class p in portrait) {
				if(p.character == value) {
					p.active = true;
					if(p.bg_color.a > 0) {
						background.color = p.bg_color;
					}
				}
				else {
					p.active = false;
				}
			}
		}
	}
	
	public string text {
		set {
			message.text = value;
		}
	}
	
	public dialogue_entry_class[] dialogue {
		set {
			_dialogue = value;
			_page = -1; // advance_dialogue moves to the first page
			gameObject.SetActiveRecursively(true);
			showing = true;
			advance_dialogue();
		}
	}
	
	// in order for this to function at runtime
	// in the editor, playInEditor must be on
	public bool showing {
		get {
			return _showing;
		}
		set {
			// Unchanged values and an inactive object are ignored, so the sounds and the darkener
			// follow only real transitions.
			if(_showing == value || !gameObject.active)
				return;
			if(!_tween)
				_tween = GetComponent<TweenPosition>();
			_tween.Play(value);
			
			if(value) {
				globals.sound_master.play("SFX_UI_Dialogue_Open");
			}
			else {
				globals.sound_master.play("SFX_UI_Dialogue_Close");
			}
			_showing = value;
			
			// The darkener is shown with the panel, and its clicks are what advance the dialogue
			// in Update.
			if(globals.mission_UI)
			    globals.mission_UI.darkener.active = value;
		}
	}
	
	private void advance_dialogue() {
		// _page starts at -1, so with three entries the calls show pages 0, 1 and 2, and the
		// fourth call hides the panel.
		if(_page + 1 < _dialogue.Length) {
			_page++;
			speaker = _dialogue[_page].speaker;
			
			if(_dialogue[_page].right) {
				frame.transform.eulerAngles = new Vector3(0, 180, 0);
				message.transform.localPosition = new Vector3(message_x_right, 0, 0);
			}
			else {
				frame.transform.eulerAngles = new Vector3(0, 0, 0);
				message.transform.localPosition = new Vector3(message_x_left, 0, 0);
			}
			
			// The localization key is "dialogue " followed by the entry's text, so text "intro"
			// looks up "dialogue intro".
			text = Localization.instance.Get("dialogue " + _dialogue[_page].text);
			
			if(_dialogue[_page].sfx != string.Empty) {
				globals.sound_master.play(_dialogue[_page].sfx);
			}
			
			globals.sound_master.play("SFX_UI_Dialogue_Open");
		}
		else {
			showing = false;
			
		}
	}
	
	private void Start() {
	}
	
	private void Update () {
		// if in main menu, main_menu_state_outro will advance dialogue instead.
		if(!main_menu_dialogue && showing && globals.mission_UI.darkener.clicked)
			advance_dialogue();
	}
}
