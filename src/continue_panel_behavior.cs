/*
 * Offers a continue after a defeat. Activating the panel replays its scale-in, shows the stored
 * continue count and starts the defeat sounds; Update then accepts yes or no only once the
 * scale-in has finished. Yes spends a continue and restarts the current section, or, with none
 * left, starts an in-app purchase and checks IAP_handler.purchase_result each frame until it
 * succeeds, fails or is cancelled. No, or any tutorial case, closes the panel and reports defeat
 * to the goals panel.
 */
using UnityEngine;

public class continue_panel_behavior : MonoBehaviour {
	public button_behavior yes_button;
	public button_behavior no_button;
	
	public GameObject buying_continues_indicator;
	
	public UILabel token_count;
	
	private TweenScale _tween;
	private bool _initialized = false;
	private bool _buying_continues = false;
	
	public bool active {
		get {
			if(!_tween)
				_tween = GetComponent<TweenScale>();
			
			// Counts as active only once the scale-in has fully played.
			return gameObject.active && _tween.tweenFactor >= 1;
		}
		set {
			gameObject.SetActiveRecursively(value);
			if(value == true) {
				reset();
			}
		}
	}
	
	private void reset() {
		if(!_tween)
			_tween = GetComponent<TweenScale>();
		
		_tween.Reset();
		_tween.Play(true);
		// The "00" format pads to two digits, so 3 continues show as "03".
		token_count.text = globals.store_item[store_item_type_enum.consumable_continue].level.ToString("00");
		
		_initialized = true;
		buying_continues_indicator.SetActiveRecursively(false);
		
		// sounds
		globals.sound_master.play("SFX_UI_Main_Menu_Button_Level_Selected");
		globals.sound_master.play("Speech_Max_Defeated");
		globals.play_stinger_from_set("Music_Exit_Defeated");
		globals.fade_out_music(0.5f);
	}
	
	private void Update () {
		// _initialized is set only in reset, so Update does nothing until the panel has been shown
		// once.
		if(!_initialized)
			return;
		
		if(_buying_continues) {
			buying_continues_indicator.SetActiveRecursively(true);
			
			// Any other result leaves _buying_continues set, so the same check runs again next
			// frame.
			switch(IAP_handler.purchase_result) {
			case purchase_result_enum.success:
			{
				// add the purchased continues
				globals.store_item[store_item_type_enum.consumable_continue].level+=globals.CONTINUES_PER_IAP;
				
				// save
				globals.save_store_items();
	
				// update UI
				token_count.text = globals.store_item[store_item_type_enum.consumable_continue].level.ToString("00");
				
				metrics.report_premium_purchase("continues", globals.CONTINUES_PER_IAP, false);
				
				// proceed
				_buying_continues = false;
				
				// We manually consume the product on Google Play so the user can buy it again.
				if(globals.platform == platform_enum.android_play) {
					IAP_handler.consume_product();
				}
				
				IAP_handler.reset_purchase_result();
				break;
			}
			case purchase_result_enum.failed:
				_buying_continues = false;
				IAP_handler.reset_purchase_result();
				break;
			case purchase_result_enum.cancelled:
				_buying_continues = false;
				IAP_handler.reset_purchase_result();
				break;
			}
		}
		else {
			buying_continues_indicator.SetActiveRecursively(false);
			
			// With no mission, the first scene, or the results tutorial step unfinished, the panel
			// closes at once and reports defeat without waiting for input.
			if(globals.current_mission == null || globals.current_mission.current_scene == 0 || !globals.tutorial_step_finished(tutorial_step_enum.results)) {
				// tutorial mission
				active = false;
				globals.mission_UI.goals_panel.check_goals(mission_result_enum.defeat);
			}
			else if(no_button.clicked && _tween.tweenFactor >= 1) {
				globals.mission_UI.play_tap_vfx(no_button.transform.position);
				globals.sound_master.play("SFX_UI_Main_Menu_Button_Back_Selected");
				active = false;
				globals.mission_UI.goals_panel.check_goals(mission_result_enum.defeat);
			}
			else if(yes_button.clicked && _tween.tweenFactor >= 1) {
				globals.mission_UI.play_tap_vfx(yes_button.transform.position);
				globals.sound_master.play("SFX_UI_Main_Menu_Button_Level_Selected");
				globals.sound_master.play("Speech_FX_Max_Dialogue_Start");
				
				if(globals.store_item[store_item_type_enum.consumable_continue].level < 1) {
					// buy continues
					_buying_continues = true;
					IAP_handler.reset_purchase_result();
					IAP_handler.purchase_product("continues");
				}
				else {
					// continue
					globals.store_item[store_item_type_enum.consumable_continue].level--;
					active = false;
					metrics.report_consumable("continue_consumable");
					globals.restart_current_section();
				}
			}
		}
	}
}
