/*
 * Runs the in-mission HUD: score and currency labels, consumable and turbo buttons, health bar,
 * panels, flying coins and tap effects. The first instance registers itself as globals.mission_UI
 * in Awake and puts each panel in its hidden state, and any later instance destroys itself. Each
 * frame, Update picks which buttons show, based on whether a rush or a combat game is running and
 * whether a modal panel is up. It also refreshes labels when score or currency change, recycles
 * finished coins and handles consumable clicks.
 */
using UnityEngine;

public class mission_UI_behavior : MonoBehaviour {
	public Camera ui_camera;
	public swipe_catcher_behavior swipe_catcher;
	public UILabel score_label;
	public UILabel currency_label;
	public GameObject reticule_panel;
	public swap_init_panel_behavior swap_init_panel;
	public strength_tilt_behavior strength_challenge_panel;
	public hack_meter_behavior hack_meter;
	public turbo_button_panel_behavior turbo_button_panel;
	public consumable_button_panel_behavior consumable_button_panel;
	public tweenpath_behavior score_panel;
	public tweenpath_behavior currency_panel;
	public ultralink_toast_behavior ultralink_toast;
	public goal_toast_behavior goal_toast;
	public daily_challenge_toast_behavior daily_challenge_toast;
	public health_bar_behavior health_bar;
	public dialogue_panel_behavior dialogue_panel;
	public progress_bar_behavior progress_bar;
	public button_behavior pause_button;
	public pause_panel_behavior pause_panel;
	public continue_panel_behavior continue_panel;
	public goals_panel_behavior goals_panel;
	public comic_book_behavior comic_book;
	public TweenColor white_flash;
	public button_behavior darkener;
	public GameObject dying_frame;
	public sfx_jukebox_behavior sfx_jukebox_prefab;
	[HideInInspector] public sfx_jukebox_behavior sfx_jukebox;
	public sound_master_behavior sound_master_prefab;
	public swipe_arrow_behavior swipe_arrow;
	public tutorial_arrow_behavior tutorial_arrow;
	public GameObject frozen_swipe_indicator;
	public TweenColor turbo_unavailable_indicator;
	public tap_vfx_behavior tap_vfx_prefab;
	tap_vfx_behavior tap_vfx;
	public Transform flying_coin_holder;
	public flying_coin_behavior flying_coin_prefab;
	public TweenPosition flying_health_consumable;
	public TweenPosition flying_shield_consumable;
	public crosspad_behavior crosspad;
	int _previous_score;
	int _previous_currency;
	System.Collections.Generic.List<flying_coin_behavior> _flying_coin_pool;

	/// <summary>
	/// This property is write-only. none hides the arrow; other directions rotate it about z (up 0,
	/// down 180, left 90, right -90) and then show it.
	/// </summary>
	public swipe_direction_enum swipe_arrow_dir { 
		set { 
				if (value == swipe_direction_enum.none) {
						swipe_arrow.active = false;
						return;
				}
				switch(value) {
					case swipe_direction_enum.up: swipe_arrow.transform.eulerAngles = new Vector3(0,0,0);
					break;
					case swipe_direction_enum.down: swipe_arrow.transform.eulerAngles = new Vector3(0,0,180);
					break;
					case swipe_direction_enum.left: swipe_arrow.transform.eulerAngles = new Vector3(0,0,90);
					break;
					case swipe_direction_enum.right: swipe_arrow.transform.eulerAngles = new Vector3(0,0,-90);
					break;
				}
				swipe_arrow.active = true;
			} 
	}
	
	public bool comic_book_active { get { return (comic_book && comic_book.active); }}
	
	/// <summary>
	/// These read false and none once the crosspad is gone. Awake destroys the crosspad unless the
	/// device is an iphone4 with crosspad_on_4 set.
	/// </summary>
	public bool crosspad_active { get { return (crosspad && crosspad.gameObject.active); } set { if (crosspad) { crosspad.gameObject.SetActiveRecursively(value); }}}
	public swipe_direction_enum crosspad_direction { get { if (crosspad) { return crosspad.direction; } return swipe_direction_enum.none; } }

	void Awake() {
		if (!globals.sound_master) {
			Instantiate(sound_master_prefab);
		}


		if (!globals.mission_UI) {
			globals.mission_UI = this;
	
			Localization.instance.transform.parent = null; // necessary to make language switching persistent

			pause_panel.active = false;
			continue_panel.active = false;
			continue_panel.transform.localScale = Vector3.zero;
			goals_panel.active = false;
			swap_init_panel.hide();
			strength_challenge_panel.active = false;
			hack_meter.active = false;
			tutorial_arrow.active = false;
			dialogue_panel.showing = false;
			hide_progress_bar();
			darkener.active = false;
			white_flash.gameObject.active = false;
			frozen_swipe_indicator.SetActiveRecursively(false);
			if (dying_frame) { dying_frame.SetActiveRecursively(false); }
			crosspad_active = false;
			if (!globals.iphone4 || !globals.crosspad_on_4) { Destroy(crosspad.gameObject); }
			swipe_catcher = GetComponent<swipe_catcher_behavior>();
			swipe_catcher.reset();
			swipe_arrow_dir = swipe_direction_enum.none;
			flying_health_consumable.gameObject.SetActiveRecursively(false);
			flying_shield_consumable.gameObject.SetActiveRecursively(false);
			// The jukebox and tap effect are created for each HUD and parented under it.
			sfx_jukebox = Instantiate(sfx_jukebox_prefab) as sfx_jukebox_behavior;
			sfx_jukebox.transform.parent = transform;
			tap_vfx = Instantiate(tap_vfx_prefab) as tap_vfx_behavior;
			tap_vfx.transform.parent = reticule_panel.transform.parent;
			tap_vfx.transform.localScale = Vector3.one;
			tap_vfx.name = "tap_vfx";

			score_label.text = string.Empty;
			if (globals.iphone4) {
				currency_panel.enabled = false;
				score_panel.enabled = false;
			}
		} else {
			Destroy(gameObject);
		}
	}
	
	public void hide_progress_bar() {
		if (progress_bar) {
			progress_bar.showing = false;
		}
	}
	
	public void rush_mode() {
		swap_init_panel.hide();
		strength_challenge_panel.active = false;
	}
	
	public void play_tap_vfx(Vector2 v) {
		tap_vfx.play_at(v);
	}
	
	public void play_white_flash() {
		white_flash.gameObject.active = true;
		white_flash.Reset();
		white_flash.Play(true);
	}
	
	public void show_comic_book_skip_button() {
		if (comic_book && comic_book.active) {
			comic_book.skip_button.active = true;
		}
	}
	
	/// <summary>
	/// true snaps both panels to the minimum of their tween range; false plays their tweens
	/// instead.
	/// </summary>
	public void show_score_and_currency(bool b) {
		if (b) {
			score_panel.transform.localPosition = new Vector3(score_panel.transform.localPosition.x, score_panel.range.min, score_panel.transform.localPosition.z);
			currency_panel.transform.localPosition = new Vector3(currency_panel.transform.localPosition.x, currency_panel.range.min, currency_panel.transform.localPosition.z);
		} else {
			score_panel.Play();
			currency_panel.Play();
		}
	}
	
	/// <summary>
	/// Applies one consumable. Health adds HEALTH_CONSUMABLE_RESTORE to the hit points, which the
	/// health bar then steps up to, and shield sets max_shielded. Either way it counts the use,
	/// takes one from the store stock, refreshes the button counts and resets the swipe catcher.
	/// Metrics are reported only when a current mission exists.
	/// </summary>
	void use_consumable(store_item_type_enum c) {
		switch(c) {
			case store_item_type_enum.consumable_health:
				globals.max_current_hp += globals.HEALTH_CONSUMABLE_RESTORE;
				sfx_jukebox.play_from_set("SFX_UI_Consumable_Button_Pressed");
				sfx_jukebox.play_from_set("SFX_UI_Consumable_Health");
				globals.sound_master.play("Speech_FX_Max_Dialogue_Health_Restore");
				if (globals.current_mission != null) { metrics.report_consumable("health_consumable"); }
			break;
			case store_item_type_enum.consumable_shield:
				globals.max_shielded = true;
				sfx_jukebox.play_from_set("SFX_UI_Consumable_Button_Pressed");
				sfx_jukebox.play_from_set("SFX_UI_Consumable_Turbo");
				globals.sound_master.play("Speech_Max_Turbo_Shield");
				if (globals.current_mission != null) { metrics.report_consumable("shield_consumable"); }
				globals.increment_multisession_variable("shields",1);
			break;
		}
		globals.increment_total_consumable_use(c);
		globals.store_item[c].level--;
		consumable_button_panel.update_quantities();
		globals.mission_UI.swipe_catcher.reset();
	}
	
	void check_consumable_buttons() {
		// No consumable can be used while the buttons tween or the player has no hit points.
		// Health needs missing hit points, and shield needs no active shield. Health is checked
		// first, so at most one consumable is used per frame.
		if (consumable_button_panel.tweening || globals.max_current_hp < 1) { return; }
		if (consumable_button_panel.health_button.clicked && globals.max_current_hp < globals.max_maximum_hp) { 
			play_tap_vfx(consumable_button_panel.health_button.transform.position);
			use_consumable(store_item_type_enum.consumable_health); 
		} else if (consumable_button_panel.shield_button.clicked && !globals.max_shielded) {
			play_tap_vfx(consumable_button_panel.shield_button.transform.position);
			use_consumable(store_item_type_enum.consumable_shield);
		}
	}
	
	public void new_flying_coin(Vector2 screen_pos, bool gold) {
		// The screen point is turned into a UI world point, and the coin uses depth -20 instead of
		// the default 20.
		new_flying_coin_from_UI(ui_camera.ScreenToWorldPoint(screen_pos), gold, -20);
	}
	
	/// <summary>
	/// Each coin starts at a random point within one unit of v.
	/// </summary>
	public void new_flying_coin_cluster_from_UI(Vector2 v, bool gold, int quantity) {
		for (int i = 0; i < quantity; i++) {
			new_flying_coin_from_UI(v + Random.insideUnitCircle, gold);
		}
	}

	public void new_flying_coin_from_UI(Vector2 v, bool gold, int depth = 20) {
		// reuses an inactive coin from the pool, or adds a new one
		bool successful = false;
		// The first call only creates the pool, so it falls through to a new coin. Later calls
		// reuse the first inactive coin; the loop keeps going, but the flag stops any further
		// reuse.
		if (_flying_coin_pool == null) { _flying_coin_pool = new System.Collections.Generic.List<flying_coin_behavior>(); }
		else {
			foreach(flying_coin_behavior fcb in _flying_coin_pool) {
				if (!successful && !fcb.active) {
					fcb.play(v, gold, depth);
					successful = true;
				}
			}
		}
		
		if (!successful) {
			flying_coin_behavior new_flying_coin = Instantiate(flying_coin_prefab) as flying_coin_behavior;
			new_flying_coin.transform.parent = flying_coin_holder;
			new_flying_coin.transform.localScale = Vector3.one;
			new_flying_coin.play(v, gold, depth);
			_flying_coin_pool.Add(new_flying_coin);
		}
	}
	
	/// <summary>
	/// A coin whose tween has ended is marked inactive, which makes it available to
	/// new_flying_coin_from_UI again.
	/// </summary>
	void update_flying_coins() {
		if (_flying_coin_pool == null) { return; }
		foreach(flying_coin_behavior fcb in _flying_coin_pool) {
			if (!fcb.tweening) {
				fcb.active = false;
			}
		}
	}
	
	public void play_turbo_unavailable() {
		turbo_unavailable_indicator.Reset();
		turbo_unavailable_indicator.Play(true);
		globals.sound_master.play("SFX_UI_Turbo_Moves_Unavailable");
	}
	
	/// <summary>
	/// Puts the icon at the pickup's screen point and uses its local position there as the tween
	/// start, so it flies from the pickup toward the tween's to position. Update hides it once
	/// tweenFactor reaches 1.
	/// </summary>
	public void start_flying_consumable(pickup_type_enum t, Vector2 screen_pos) {
		Vector3 world_pos = ui_camera.ScreenToWorldPoint(screen_pos);
		switch(t) {
			case pickup_type_enum.health:
				flying_health_consumable.gameObject.SetActiveRecursively(true);
				flying_health_consumable.transform.position = world_pos;
				flying_health_consumable.from = flying_health_consumable.transform.localPosition;
				flying_health_consumable.Play(true);
				flying_health_consumable.Reset();
			break;
			case pickup_type_enum.shield:
				flying_shield_consumable.gameObject.SetActiveRecursively(true);
				flying_shield_consumable.transform.position = world_pos;
				flying_shield_consumable.from = flying_shield_consumable.transform.localPosition;
				flying_shield_consumable.Play(true);
				flying_shield_consumable.Reset();
			break;
		}
	}
	
	/// <summary>
	/// True while a dialogue, comic book, pause, goals or continue panel is up. Buttons use this to
	/// hide behind those panels.
	/// </summary>
	bool any_special_panels_showing() {
		if (dialogue_panel.showing || comic_book_active) { return true; }
		if (pause_panel.active || goals_panel.active || continue_panel.active) { return true; }
		return false;
	}

	void Update() {

		// Rush mode pins the score panel at its range minimum and writes the score every frame.
		// Turbo stays hidden, the progress bar hides only for a dialogue or comic, and the
		// crosspad shows on iphone4 when no panel is up.
		if (globals.rush_maingame != null) {
			score_panel.transform.localPosition = new Vector3(score_panel.transform.localPosition.x, score_panel.range.min, score_panel.transform.localPosition.z);
			score_label.text = globals.mission_score.ToString();
			consumable_button_panel.showing = !any_special_panels_showing();
			turbo_button_panel.showing = false;
			if (progress_bar) { progress_bar.showing = !dialogue_panel.showing && !comic_book_active; }
			if (globals.iphone4) { crosspad_active = !any_special_panels_showing(); }
		} else {
			// Combat mode shows the consumable and turbo buttons only in normal UI mode with no
			// panel up. Outside rush, the score label and its tween update only when the score
			// changes.
			if (globals.combat_maingame != null) {
				bool show_buttons = !any_special_panels_showing() && globals.combat_maingame.UI_mode == combat_UI_mode_enum.normal;
				consumable_button_panel.showing = show_buttons;
				turbo_button_panel.showing = show_buttons;
				crosspad_active = false;
			}
			if (globals.mission_score != _previous_score) {
				score_label.text = globals.mission_score.ToString();
				score_panel.Replay();
				_previous_score = globals.mission_score;
			}
		}
		
		// Currency is tracked the same way in every mode. Because _previous_currency starts at 0,
		// the first frame refreshes only if currency is not 0.
		if (globals.currency != _previous_currency) {
			currency_label.text = globals.currency.ToString();
			currency_panel.Replay();
			_previous_currency = globals.currency;
		}
		
		update_flying_coins();
		
		if (flying_health_consumable.gameObject.active && flying_health_consumable.tweenFactor >= 1) {
			flying_health_consumable.gameObject.SetActiveRecursively(false);
		}
		if (flying_shield_consumable.gameObject.active && flying_shield_consumable.tweenFactor >= 1) {
			flying_shield_consumable.gameObject.SetActiveRecursively(false);
		}

		// The pause button is hidden while a dialogue, comic, goals panel, continue panel or
		// tutorial arrow is up.
		pause_button.active = (!dialogue_panel.showing && !comic_book_active && !goals_panel.active && !continue_panel.active && !tutorial_arrow.active);

		check_consumable_buttons();
		// The hack meter stays up only during a combat game.
		if (hack_meter.active && !globals.combat_maingame) { hack_meter.active = false; }
		// The skip cheat clears all enemies in combat. In rush it drops the pieces left to 1 when
		// more than that remain.
		if (pause_panel.skip_cheat_button && pause_panel.skip_cheat_button.clicked) {
			// some custom cheat-skipping code.
			if (globals.combat_maingame) { globals.combat_maingame.clear_all_enemies(); }
			else if (globals.rush_maingame && globals.rush_maingame.pieces_remaining > 1) { globals.rush_maingame.pieces_remaining = 1; }
		}
	}
	
	/// <summary>
	/// Only deactivates the HUD hierarchy; the object itself is not destroyed.
	/// </summary>
	public void destroy() {
		gameObject.SetActiveRecursively(false);
	}
} // end mission_UI_behavior
