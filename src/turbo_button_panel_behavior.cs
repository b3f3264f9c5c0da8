/*
 * Shows or hides the turbo buttons with a scale tween and, while shown during combat, fills the
 * turbo meters and mirrors them into the buttons. A button is disabled below a fill of 1 and, on
 * the frame it becomes full, is re-enabled with its tween and a ready sound.
 */
using UnityEngine;

public class turbo_button_panel_behavior : MonoBehaviour {
	
	public	cooldown_button_behavior turbo_pulse_button;
	public	cooldown_button_behavior turborang_button;
	
	private TweenScale tween;
	private bool _showing;
	
	
	public bool showing {
		set {
			if( !tween ) { tween = GetComponent<TweenScale>(); }		
			tween.Play(value);
			_showing = value;
		}
	}
	
	void Awake() {
		// Starts hidden; the setter fetches the tween itself, so this works before anything else
		// has cached it.
		showing = false;
	}
	
	void Update () {
	
		if(!_showing || !globals.combat_maingame) { return; }
		
		if(!globals.combat_maingame.solo_steel.active){
			globals.increase_turbo_fills();
		}
		
		if( Application.isEditor && Input.GetKeyDown(KeyCode.T) ) {
			globals.maximize_turbo_fills();
		}
		
		turbo_pulse_button.fill = globals.turbo_fill[(int)turbo_move_enum.pulse];
		if( turborang_button ) {
			turborang_button.fill = globals.turbo_fill[(int)turbo_move_enum.turborang];
		}
		if(turbo_pulse_button.fill < 1f) {
			turbo_pulse_button.disabled = true;
		} else {
			// The disabled flag acts as an edge check, so the ready sound plays once per refill
			// rather than every frame.
			if(turbo_pulse_button.disabled) {
				turbo_pulse_button.disabled = false;
				turbo_pulse_button.play_tween();
				
				globals.sound_master.play( "SFX_UI_Turbo_Timer_Ready");
				
			}
		}
		if( turborang_button ) {
			if(turborang_button.fill < 1f) {
				turborang_button.disabled = true;
			} else {
				if(turborang_button.disabled) {
					turborang_button.disabled = false;
					turborang_button.play_tween();
					
					globals.sound_master.play( "SFX_UI_Turbo_Timer_Ready");
					
				}
			}
		}
	}
}
