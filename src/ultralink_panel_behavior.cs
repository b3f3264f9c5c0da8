/*
 * Holds a serialized min and max pair, used as a value range by the tween path component. The
 * main-menu panel below shows collected ultralinks: init marks each slot collected or not, gives
 * it a line from code_data and counts collected slots per code set, and selecting one shows its
 * code, a hint, or the set code once the set is complete. Update resets the panel while the camera
 * moves and, at the panel's camera position, handles selection, instructions and left/right moves
 * between the M, L and R positions.
 */
using UnityEngine;

[System.Serializable]
public class float_range {
	public float min;
	public float max;
}


public class ultralink_panel_behavior : MonoBehaviour {
	
	public	stored_ultralink_behavior[] ultralink;
	/// <summary>
	/// Slot i on this panel stands for global ultralink number i plus this offset.
	/// </summary>
	public	int ultralink_number_offset = 0;
	public	main_menu_camera_pos_enum position;
	public	UILabel info_label;
	public	UILabel instructions_label;
	public	UILabel code_label;
	public	UISprite selected_reticle;
	public	button_behavior instructions_button;
	public	TextAsset code_data;
	public	TextAsset set_code_data;
	public	button_behavior left_button;
	public	button_behavior right_button;
	
	private	main_menu_behavior _main_menu;
	private	int _selected = 0;
	private	bool _resetted = false;
	
	private string[] _set_codes;
	private int[] _set_completion;
		
	private bool next_buttons_active {
		set {
			if(left_button) { left_button.active = value; }
			if(right_button) { right_button.active = value; }
		}
	}
		
	
	void Start () {
		// One set code per line; _set_completion keeps a collected count per set at the same
		// index.
		_set_codes = set_code_data.text.Split('\n');
		_set_completion = new int[_set_codes.Length];
		
		_main_menu = FindObjectOfType(typeof(main_menu_behavior)) as main_menu_behavior;
		init();
	}
	
	public void init() {
		string[] codes = code_data.text.Split('\n');
		for(int i = 0; i < _set_completion.Length; i++) {
			_set_completion[i] = 0;
		}
		for(int i = 0; i < ultralink.Length; i++) {
			bool showing = globals.ultralink_collected(i + ultralink_number_offset);
			ultralink[i].model_showing = showing;
			// Slots past the end of code_data keep their existing code and grid state.
			if(i + ultralink_number_offset < codes.Length) {
				ultralink[i].code = codes[i + ultralink_number_offset];
				if(showing && ultralink[i].code_set > -1) {
					_set_completion[ultralink[i].code_set] += 1;
				}
				
				ultralink[i].hide_plasma_grid();
			}
		}
		reset();
	}
	
	public void reset() {
		info_label.text = string.Empty;
		code_label.text = string.Empty;
		instructions_label.gameObject.active = false;
		instructions_button.active = false;
		// Minus one matches no slot, so the first press after a reset always selects.
		_selected = -1;
		next_buttons_active = false;
		
		selected_reticle.gameObject.active = false;
		
		_resetted = true;
	}
	
	void set_selected_ultralink(int n){
		// n is the global number; the slot index is n minus the offset.
		if(_selected == n) { return; }
		_selected = n;
		
		if(ultralink[n - ultralink_number_offset].model_showing == true) {
			info_label.text = Localization.instance.Get("ultralink found " + n.ToString());
			
			string code;
			if( ultralink[n - ultralink_number_offset].code == string.Empty ) {
				code = Localization.instance.Get("coming soon");
				instructions_button.active = false;
			} else {
				int code_set = ultralink[n - ultralink_number_offset].code_set;
				if( code_set < 0 ) {
					code = ultralink[n - ultralink_number_offset].code;
					instructions_label.text = Localization.instance.Get("ultralink instructions");
				} else {
					// A set code replaces the single code only when enough of that set is
					// collected: with a per-set count of 3, two collected show the own code with
					// the partial text and three show the set code.
					if( _set_completion[code_set] < globals.ULTRALINK_CODES_PER_SET) {
						code = ultralink[n - ultralink_number_offset].code;
						instructions_label.text = Localization.instance.Get("ultralink partial");
					} else {
						code = _set_codes[code_set];
						instructions_label.text = Localization.instance.Get("ultralink instructions");
					}
				}	
				instructions_button.active = true;
			}
			
			// The [00ffff] and [-] tags colour the code in the label's markup.
			code_label.text = Localization.instance.Get("ultralink code") + "\n[00ffff]" + code + "[-]";
		} else {
			if(n > globals.TOTAL_ULTRALINKS-1) {
				info_label.text = Localization.instance.Get("coming soon");
			} else {
				info_label.text = Localization.instance.Get("ultralink hint " + n.ToString());
			}
			code_label.text = string.Empty;
			instructions_button.active = false;
		}
		
		selected_reticle.transform.position = ultralink[n - ultralink_number_offset].reticle_pos.position;
		selected_reticle.gameObject.active = true;
		instructions_label.gameObject.active = false;
		
		// Any selection, even of an uncollected slot, finishes the ultralink tutorial step and
		// hides its dialogue.
		globals.set_tutorial_step_finished(tutorial_step_enum.ultralink);
		_main_menu.dialogue_panel.showing = false;
		
		globals.sound_master.play("SFX_UI_Mission_Control_Button_Pressed");
		
	}
	
	void Update () {
		if( !_main_menu ) { return; }
		
		if( _main_menu.camera_moving() ) {
			// _resetted lets reset run once per camera move and re-enables the arrow buttons once
			// on arrival.
			if(_resetted == false) { reset(); }
		} else {
			if(_main_menu.current_camera_pos == position) {
				if(!globals.tutorial_step_finished(tutorial_step_enum.ultralink) ) {
					_main_menu.dialogue_panel.speaker = dialogue_speaker_enum.berto;
					_main_menu.dialogue_panel.text = Localization.instance.Get("dialogue tutorial ultralink");
					_main_menu.dialogue_panel.showing = true;
				}
				
				if(_resetted) {
					next_buttons_active = true;
				}
				_resetted = false;
				for(int i = 0; i < ultralink.Length; i++) {
					if(ultralink[i].button.pressed) { set_selected_ultralink(i + ultralink_number_offset); }
				}
				
				if(instructions_button.active && instructions_button.clicked) {
					instructions_label.gameObject.active = true;
					info_label.text = string.Empty;
					globals.sound_master.play("SFX_UI_Mission_Control_Button_Pressed");
				}
				
				switch(position) {
					case(main_menu_camera_pos_enum.ultralink_M):
						if( right_button && right_button.clicked && _main_menu.ultralink_R_camera_path ) {
							_main_menu.current_camera_pos = main_menu_camera_pos_enum.ultralink_R;
							_main_menu.set_camera_path(_main_menu.ultralink_R_camera_path, true);
							reset();
							globals.sound_master.play("SFX_UI_Main_Menu_Button_Selected");
						} 
						if( left_button && left_button.clicked && _main_menu.ultralink_L_camera_path ) {
							_main_menu.current_camera_pos = main_menu_camera_pos_enum.ultralink_L;
							_main_menu.set_camera_path(_main_menu.ultralink_L_camera_path, true);
							reset();
							globals.sound_master.play("SFX_UI_Main_Menu_Button_Selected");
						}
						break;
					case(main_menu_camera_pos_enum.ultralink_R):
						if( left_button && left_button.clicked ) {
							_main_menu.current_camera_pos = main_menu_camera_pos_enum.ultralink_M;
							// Returning to M replays the R path with false instead of taking a
							// path of its own; the L case mirrors this.
							_main_menu.set_camera_path(_main_menu.ultralink_R_camera_path, false);
							reset();
							globals.sound_master.play("SFX_UI_Main_Menu_Button_Selected");
						}
						break;
					case(main_menu_camera_pos_enum.ultralink_L):
						if( right_button && right_button.clicked ) {
							_main_menu.current_camera_pos = main_menu_camera_pos_enum.ultralink_M;
							_main_menu.set_camera_path(_main_menu.ultralink_L_camera_path, false);
							reset();
							globals.sound_master.play("SFX_UI_Main_Menu_Button_Selected");
						}
						break;
				}
			}
		}
		
	}
}
