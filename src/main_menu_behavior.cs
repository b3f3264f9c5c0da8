/*
 * Drives the main menu scene. The camera travels node by node along a menu path toward the store,
 * mission, ultralink or steel views. Each frame, Update either waits on that move and offers a
 * skip, handles the home screen, or handles the sub-menu named by current_camera_pos.
 * current_path, forward and current_node hold the shared travel state: set_camera_path sets them,
 * and move_camera, called at the end of Update, steps the camera along. Start also clears old sale
 * values and applies any sale in the sales XML that is dated today.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[System.Serializable]
public class test_scene_class
{
	public string scene;
	/// <summary>
	/// Filled in by setup_test_buttons; it stays null when test buttons are off, which is why
	/// Update checks it before reading clicked.
	/// </summary>
	internal button_behavior button;
}

public class main_menu_behavior : MonoBehaviour
{
	//cameras
	public mission_camera_behavior main_camera;
	public Camera UI_camera;
	
	//paths
	public menu_path_behavior mission_camera_path;
	public menu_path_behavior store_camera_path;
	public menu_path_behavior ultralink_camera_path;
	public menu_path_behavior steel_camera_path;
	
	public menu_path_behavior ultralink_R_camera_path;
	public menu_path_behavior ultralink_L_camera_path;
	
	//panels
	public GameObject main_panel;
	public store_panel_behavior store_panel;
	public mission_control_panel_behavior mission_panel;
	public ultralink_panel_behavior ultralink_panel;
    public dialogue_panel_behavior dialogue_panel;
	public menu_steel_behavior steel;
	public goals_panel_behavior goals_panel;
	public about_panel_behavior about_panel;
	public language_panel_behavior language_panel;
	public quit_panel_behavior quit_panel;
	
	//buttons
	public button_behavior mission_button;
	public button_behavior store_button;
	public button_behavior ultralink_button;
	
	//indicators
	public GameObject store_blast_door;
	public GameObject ultralink_blast_door;
	public GameObject new_ultralink_indicator;
	public GameObject new_mission_indicator;
	public GameObject iap_sale_indicator;
	public GameObject iap_sale_currency_indicator;
	public GameObject can_afford_something_indicator;
	
	//misc
	public TweenPosition title_panel;
	public UILabel title_label;
	public TweenPosition currency_panel;
	
	public button_behavior skip_button;
	public button_behavior back_button;

	//site buttons
	public button_behavior achievements_button;
	public button_behavior leaderboards_button;
	public button_behavior youtube_button;
	public button_behavior website_button;
	public button_behavior ar_game_button;
	public button_behavior goals_button;
	public button_behavior about_button;
	public button_behavior language_button;
	public toggle_button_behavior mute_music_button;
	public toggle_button_behavior mute_sfx_button;

	public button_drawer_behavior site_buttons;
	public button_drawer_behavior mute_buttons;
	/// <summary>
	/// The drawer's to_x when gamecenter_handler reports no availability; the other position is
	/// read from the drawer in Start.
	/// </summary>
	public float site_drawer_no_gc_x = 300f;
	private float site_drawer_with_gc_x;
	private bool _gc_available;

	public TextAsset sales_data;
	/// <summary>
	/// Set by a sale dated today or by the test sale button; it drives both sale indicators.
	/// </summary>
	internal bool sale_on = false;
	
	public button_drawer_behavior test_buttons;
	public button_behavior test_button_prefab;
	public float test_button_spacing = 100f;
	public test_scene_class[] test_scene;
	
	private button_behavior _reset_data_button;
	private button_behavior _reset_robro_button;
	private button_behavior _unlock_missions_button;
	private button_behavior _test_sale_button;
	
	/// <summary>
	/// home routes Update to main_menu_update, and any other value routes it to sub_menu_update.
	/// </summary>
	internal main_menu_camera_pos_enum current_camera_pos;

	private menu_path_behavior current_path;
	private bool forward = true;
	/// <summary>
	/// Index within current_path of the node the camera is heading to or resting at.
	/// </summary>
	private int current_node;
	
	private Vector3 camera_target_pos;
	private Vector3 dcam_pos;
	
	private float _progress;

	
	/// <summary>
	/// Points current_node at the node the camera starts from: the first node when going forward,
	/// the last when going back. move_camera advances the index before focusing, so the first
	/// target is the next node, for example node 1 of a forward path.
	/// </summary>
	public void set_camera_path(menu_path_behavior p, bool f)
	{
		current_path = p;
		forward = f;
		if (f)
		{
			current_node = 0;
		}
		else
		{
			current_node = p.node.Count-1;
		}
	}

	
	void Start()
	{
		current_camera_pos = main_menu_camera_pos_enum.home;
		// The camera starts on the first mission node with no path chosen, so camera_moving
		// returns false until a button picks a path.
		main_camera.jump_to_focus(mission_camera_path.node[0].transform);
		current_node = 0;
		store_panel.main_menu = this;
		
		store_panel.state = store_panel_state_enum.off;
		mission_panel.active = false;
		goals_panel.active = false;
		about_panel.active = false;
		language_panel.active = false;
		quit_panel.active = false;
		
		back_button.active = false;
		skip_button.active = false;
		
		if (globals.using_test_buttons)
		{
			setup_test_buttons();
		}
		
		if (globals.iphone4)
		{
			if (store_button.GetComponent<TweenScale>()) {store_button.GetComponent<TweenScale>().enabled = false;}
			if (mission_button.GetComponent<TweenScale>()) {mission_button.GetComponent<TweenScale>().enabled = false;}
			if (ultralink_button.GetComponent<TweenScale>()) {ultralink_button.GetComponent<TweenScale>().enabled = false;}
		}
		
		// Captures the drawer's inspector position as the with-availability value before anything
		// changes to_x.
		site_drawer_with_gc_x = site_buttons.to_x;
		// Stored as the inverse of the current availability, so the first main_menu_update sees a
		// mismatch and places the drawer for the real value.
		_gc_available = !gamecenter_handler.available;
		
		//set mute button states
		mute_music_button.state = !globals.music_muted;
		mute_sfx_button.state = !globals.sfx_muted;
		
		globals.robro_check();
		
		globals.daily_challenge_time_check();
		// Cleared before parsing, so only sales dated today end up applied.
		reset_sales_data();
		parse_sales_data();
		
		// Zero progress and zero high score on mission 0 are treated as a first visit; the
		// turbocharge dialogue is only considered otherwise.
		if (globals.load_mission_progress(0) == 0 && globals.load_high_score(0) == 0 )
		{
			//first time playing
            dialogue_panel.speaker = dialogue_speaker_enum.steel;
			dialogue_panel.text = Localization.instance.Get("main menu first visit dialogue");
			dialogue_panel.showing = true;
		}
		else if (globals.supercharge_ready)
		{
			dialogue_panel.speaker = dialogue_speaker_enum.steel;
			dialogue_panel.text = Localization.instance.Get("turbocharge dialogue");
			dialogue_panel.showing = true;
			globals.sound_master.play("SFX_UI_Buddy_Synergy_Super_Charge_Ready");
			globals.sound_master.play("Speech_Max_Turbo_TeamUp");
		}
		else
		{
			// When neither dialogue applies, the panel object is deactivated together with its
			// children.
			dialogue_panel.gameObject.SetActiveRecursively(false);
		}
		
		globals.play_music("Music_Gameplay_Main_Menu_Loop_Calm_Bm");
		
		metrics.report_menu_navigation("main");
		
		globals.report_currency_achievement_progress();
	}

	
	
	private void move_camera()
	{
		// Steps only after the previous focus move has finished and the store panel is not
		// tweening, so nodes are visited one at a time.
		if (main_camera.changing_focus || current_path == null) {return;}

		if (store_panel.is_tweening) {return;}
		
		// At either end of the path the index stops changing, so the camera is refocused on the
		// node it already targets.
		if (forward)
		{
			if (current_path.node.Count > current_node + 1)
			{current_node++;}
		}
		else
		{
			if (current_node > 0)
			{current_node--;}
		}
		
		// The focus call gets the distance scaled by the path's normalized_speed; for example, 10
		// units × 0.2 gives 2, so longer hops get a larger value.
		float distance = Vector3.Distance(main_camera.transform.position, current_path.node[current_node].transform.position);
		main_camera.start_changing_focus(current_path.node[current_node].transform, distance*current_path.normalized_speed);
	}
	
	
	
	
	///button stuff
	
	private button_behavior make_test_button(string s, float x)
	{
		// Places a debug button under the test drawer at the given local x, with local scale reset
		// to one after reparenting.
		button_behavior new_button = Instantiate(test_button_prefab) as button_behavior;
		new_button.label.text = s;
		new_button.transform.parent = test_buttons.transform;
		new_button.transform.localPosition = new Vector3(x, 0, 0);
		new_button.transform.localScale = Vector3.one;
		
		return new_button;
	}
	
	/// <summary>
	/// Lays out four fixed debug buttons plus one per test scene, spaced test_button_spacing apart,
	/// then sets the drawer's to_x from the count. With 2 test scenes and spacing 100, the 6
	/// buttons give (0.5 − 6) × 100 = −550.
	/// </summary>
	private void setup_test_buttons()
	{
		int test_i = 0;
		
		_reset_data_button = make_test_button("RESET\nDATA", (test_i)*test_button_spacing);
		test_i++;
		
		_reset_robro_button = make_test_button("RESET\nROBRO", (test_i)*test_button_spacing);
		test_i++;
		
		_unlock_missions_button = make_test_button("UNLOCK\nALL", (test_i)*test_button_spacing);
		test_i++;
		
		_test_sale_button = make_test_button("TEST\nSALE", (test_i)*test_button_spacing);
		test_i++;
		
		for (int i=0; i<test_scene.Length; i++)
		{
			test_scene[i].button = make_test_button("TEST\nSCENE\n" + i.ToString(), (test_i)*test_button_spacing);
			test_i++;
		}
		
		test_buttons.to_x = (0.5f-test_i)*test_button_spacing;
	}
	
	/// <summary>
	/// The camera counts as moving until it reaches the end node for the current direction, checked
	/// with Unity's approximate Vector3 comparison; with no path it is never moving.
	/// </summary>
	public bool camera_moving()
	{
		if (current_path == null) {return false;}
		
		if (forward)
		{
			return main_camera.transform.position != current_path.last_node.transform.position;
		}
		else
		{
			return main_camera.transform.position != current_path.node[0].transform.position;
		}
	}
	
	/// <summary>
	/// Jumps straight to the end node and sets current_node to match, so the next move_camera has
	/// no further node to go to.
	/// </summary>
	private void skip_to_destination()
	{
		if (forward)
		{
			main_camera.jump_to_focus(current_path.last_node.transform);
			current_node = current_path.node.Count-1;
		}
		else
		{
			main_camera.jump_to_focus(current_path.node[0].transform);
			current_node = 0;
		}
	}

	
	/// <summary>
	/// Undoes any sale applied earlier, so parse_sales_data starts from zero sale values and an
	/// empty enticement.
	/// </summary>
	private void reset_sales_data()
	{
		globals.init_store_items();
		
		for (int i=0; i<globals.iap_data.Count; i++)
		{
			globals.iap_data[i].sale_value = 0;
			globals.iap_data[i].enticement = string.Empty;
		}
		sale_on = false;
	}
	
	private void parse_sales_data()
	{
		// With no sales file assigned, the currency sale indicator is hidden and no sale applies.
		if (!sales_data)
		{
			iap_sale_currency_indicator.SetActiveRecursively(false);
			return;
		}
		
		List<sale_class> sale = new List<sale_class>();
		
		xml_parser.file = sales_data;
		// Each sale element becomes one sale_class. The inner loop reads its children with
		// Read("sale") and fills fields by tag name, so unknown tags are skipped and missing ones
		// stay at zero.
		while (xml_parser.Read())
		{
			if (xml_parser.currentTag == "sale")
			{
				sale_class s = new sale_class();
				while (xml_parser.Read("sale"))
				{
					switch (xml_parser.currentTag)
					{
					case "id":
						s.id = Convert.ToInt32(xml_parser.content);
						break;
					case "date":
						// Dates are MM/DD/YYYY. A value without exactly three parts logs a warning
						// and leaves the date fields at zero, and non-numeric parts throw from
						// Convert.ToInt32.
						string[] date_array = xml_parser.content.Split('/');
						if (date_array.Length == 3)
						{
							s.month = Convert.ToInt32(date_array[0]);
							s.day = Convert.ToInt32(date_array[1]);
							s.year = Convert.ToInt32(date_array[2]);
							if (s.month > 12)
							{
								Debug.LogWarning("month greater than 12. Date format is MM/DD/YYYY");
							}
						}
						else
						{
							Debug.LogWarning("bad dates, Indy!");
						}
						break;
					case "item":
						s.item = Convert.ToInt32(xml_parser.content);
						break;
					case "quantity":
						s.quantity = Convert.ToInt32(xml_parser.content);
						break;
					}
				}
				sale.Add(s);
			}
		}
		
		foreach (sale_class s in sale)
		{
			Debug.Log(s.ToString());
			// A sale dated today applies its quantity as the item's sale value. A future sale
			// schedules one notification for its date, and a PlayerPrefs flag per id makes sure
			// each id is scheduled only once. Past sales are ignored.
			if (DateTime.Today == new DateTime(s.year, s.month, s.day))
			{
				Debug.Log("that's today!");
				// item indexes iap_data directly, so it must be within the list's range.
				globals.iap_data[s.item].sale_value = s.quantity;
				globals.iap_data[s.item].enticement = "[ffff00]SPECIAL OFFER![-]";
				sale_on = true;
			}
			else if ((new DateTime(s.year, s.month, s.day) > DateTime.Today) && PlayerPrefs.GetInt("sale_notification_" + s.id.ToString(), 0) < 1)
			{
				notification_handler.create_notification_by_date(new DateTime(s.year, s.month, s.day), 
					Localization.instance.Get("sale notify title"),
					Localization.instance.Get("sale notify body"));
				PlayerPrefs.SetInt("sale_notification_" + s.id.ToString(), 1);
				Debug.Log("sale notification " + s.id.ToString() + " set");
			}
		}
		
		iap_sale_currency_indicator.SetActiveRecursively(sale_on);
	}
	
	/// <summary>
	/// Debug helper: puts a fixed sale value of 15000 on the first IAP item and shows the currency
	/// indicator.
	/// </summary>
	private void activate_test_sale()
	{
		globals.iap_data[0].sale_value = 15000;
		globals.iap_data[0].enticement = "[ffff00]SPECIAL OFFER![-]";
		sale_on = true;
		iap_sale_currency_indicator.SetActiveRecursively(sale_on);
	}
	
	
	
	/// <summary>
	/// A mission counts as new when it has neither a high score nor progress and is either the
	/// first mission or follows one with a high score. For example, scores 120, 0, 0 with no
	/// progress make mission 1 new.
	/// </summary>
	private void set_new_mission_indicator()
	{
		if (globals.mission == null || globals.mission.Length < 1)
		{
			new_mission_indicator.SetActiveRecursively(false);
			return;
		}
		
		bool new_mission = false;
		for (int i=0; i<globals.mission.Length; i++)
		{
			if (globals.load_high_score(i) == 0 && globals.load_mission_progress(i) == 0)
			{
				if (i == 0 || globals.load_high_score(i-1) > 0)
				{
					new_mission = true;
				}
			}
		}
		new_mission_indicator.SetActiveRecursively(new_mission);
	}
	
	/// <summary>
	/// Runs each frame while the camera rests at home. It refreshes locks and indicators, then
	/// checks every entry button. The checks are separate ifs, so setting current_camera_pos here
	/// sends the next Update to sub_menu_update.
	/// </summary>
	private void main_menu_update()
	{
		main_panel.SetActiveRecursively(true);
		
		// The store stays locked behind its blast door until either the results or the purchase
		// tutorial step is finished.
		if (!globals.tutorial_step_finished(tutorial_step_enum.results) && !globals.tutorial_step_finished(tutorial_step_enum.purchase))
		{
			store_button.active = false;
			iap_sale_indicator.SetActiveRecursively(false);
			store_blast_door.active = true;
		}
		else
		{
			iap_sale_indicator.SetActiveRecursively(sale_on);
			can_afford_something_indicator.SetActiveRecursively(globals.can_afford_something);
			store_blast_door.active = false;
		}
		
		// The ultralink view unlocks once at least one ultralink has been collected.
		if (globals.total_ultralinks_collected() < 1)
		{
			ultralink_button.active = false;
			ultralink_blast_door.active = true;
		}
		else
		{
			ultralink_blast_door.active = false;
		}
		
		new_ultralink_indicator.SetActiveRecursively(globals.new_ultralink_collected);
		
		set_new_mission_indicator();
		
		store_panel.state = store_panel_state_enum.off;
		mission_panel.active = false;
		
		site_buttons.active = true;
		mute_buttons.active = true;
		test_buttons.active = globals.using_test_buttons;
		
		// to_x moves only when availability changes; because of how Start sets _gc_available, this
		// also fires on the first call.
		if (_gc_available != gamecenter_handler.available)
		{
			_gc_available = gamecenter_handler.available;
			site_buttons.to_x = _gc_available ? site_drawer_with_gc_x : site_drawer_no_gc_x;
		}
		
		// globals.quit_to_store opens the store without a click and is cleared here so that it
		// fires only once.
		if (Input.GetKeyDown(KeyCode.Alpha1) || store_button.clicked || globals.quit_to_store)
		{
			current_camera_pos = main_menu_camera_pos_enum.store;
			set_camera_path(store_camera_path, true);
			main_panel.SetActiveRecursively(false);
			title_label.text = Localization.instance.Get("store name");
			globals.sound_master.play("SFX_UI_Main_Menu_Button_Selected");
			globals.quit_to_store = false;
			
			metrics.report_menu_navigation(current_camera_pos.ToString());
		}
		
		if (Input.GetKeyDown(KeyCode.Alpha2) || mission_button.clicked)
		{
			mission_panel.active = true;
			current_camera_pos = main_menu_camera_pos_enum.mission;
			set_camera_path(mission_camera_path, true);
			main_panel.SetActiveRecursively(false);
			title_label.text = Localization.instance.Get("mission select name");
			globals.sound_master.play("SFX_UI_Main_Menu_Button_Selected");
			
			metrics.report_menu_navigation(current_camera_pos.ToString());
		}
		
		
		if (Input.GetKeyDown(KeyCode.Alpha3) || ultralink_button.clicked)
		{
			current_camera_pos = main_menu_camera_pos_enum.ultralink_M;
			set_camera_path(ultralink_camera_path, true);
			main_panel.SetActiveRecursively(false);
			title_label.text = Localization.instance.Get("ultralink name");
			globals.sound_master.play("SFX_UI_Main_Menu_Button_Selected");
			globals.new_ultralink_collected = false;
			
			metrics.report_menu_navigation(current_camera_pos.ToString());
		}
		
		
		if (Input.GetKeyDown(KeyCode.Alpha4) || steel.button.clicked)
		{
			steel.minigame_mode = true;
			current_camera_pos = main_menu_camera_pos_enum.steel;
			set_camera_path(steel_camera_path, true);
			main_panel.SetActiveRecursively(false);
			globals.sound_master.play("SFX_UI_Main_Menu_Button_Selected");
			
			metrics.report_menu_navigation(current_camera_pos.ToString());
			
			// Visiting steel uses up a pending supercharge.
			if (globals.supercharge_ready)
			{
				globals.supercharge_ready = false;
			}
		}
		
		// Goals, about, language and quit open panels without choosing a camera path. The camera
		// stays still, so the next frame goes straight to sub_menu_update.
		if (goals_button.clicked)
		{
			goals_panel.active = true;
			current_camera_pos = main_menu_camera_pos_enum.goals;
			main_panel.SetActiveRecursively(false);
			dialogue_panel.showing = false;
			
			site_buttons.active = false;
			mute_buttons.active = false;
			test_buttons.active = false;
			
			title_label.text = Localization.instance.Get("goals");
			globals.sound_master.play("SFX_UI_Main_Menu_Button_Selected");
			
			metrics.report_menu_navigation(current_camera_pos.ToString());
		}
		
		if (about_button.clicked)
		{
			about_panel.active = true;
			current_camera_pos = main_menu_camera_pos_enum.about;
			main_panel.SetActiveRecursively(false);
			dialogue_panel.showing = false;
			
			site_buttons.active = false;
			mute_buttons.active = false;
			test_buttons.active = false;
			
			title_label.text = Localization.instance.Get("about");
			globals.sound_master.play("SFX_UI_Main_Menu_Button_Selected");
			
			metrics.report_menu_navigation(current_camera_pos.ToString());
		}
		
		if (language_button.clicked)
		{
			language_panel.active = true;
			current_camera_pos = main_menu_camera_pos_enum.language;
			main_panel.SetActiveRecursively(false);
			dialogue_panel.showing = false;
			
			site_buttons.active = false;
			mute_buttons.active = false;
			test_buttons.active = false;
			
			title_label.text = Localization.instance.Get("language");
			globals.sound_master.play("SFX_UI_Main_Menu_Button_Selected");
			
			metrics.report_menu_navigation(current_camera_pos.ToString());
		}
		
		
		// At home, Escape opens the quit panel; inside a sub-menu the same key backs out instead.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			quit_panel.active = true;
			current_camera_pos = main_menu_camera_pos_enum.quit;
			main_panel.SetActiveRecursively(false);
			dialogue_panel.showing = false;
			
			site_buttons.active = false;
			mute_buttons.active = false;
			test_buttons.active = false;
			
			globals.sound_master.play("SFX_UI_Main_Menu_Button_Selected");
			
			metrics.report_menu_navigation(current_camera_pos.ToString());
		}
		
		
		if (mute_music_button.clicked)
		{
			globals.toggle_music_mute();
			mute_music_button.state = !globals.music_muted;
		}
		if (mute_sfx_button.clicked)
		{
			globals.toggle_sfx_mute();
			mute_sfx_button.state = !globals.sfx_muted;
		}
		
		if (youtube_button.clicked)
		{
			Application.OpenURL("http://www.youtube.com/user/OfficialGameChannel");
				metrics.report_link_clicked("youtube");
			site_buttons.close();
		}
		
		// ar_game_button may be unassigned. On platforms with no AR link the method returns here,
		// so the website and gamecenter buttons are not checked that frame.
		if (ar_game_button && ar_game_button.clicked)
		{
			string url = string.Empty;
			if (globals.platform == platform_enum.ios)
			{
				url = Localization.instance.Get("ar game url ios");
			}
			else if (globals.platform == platform_enum.android_play)
			{
				url = Localization.instance.Get("ar game url google");
			}
			else
			{
				site_buttons.close();
				return;
			}
			
			Application.OpenURL(url);
			metrics.report_link_clicked("ar_game");
			site_buttons.close();
		}
		
		if (website_button.clicked)
		{
			Application.OpenURL("http://www.game-site.example");
				metrics.report_link_clicked("website");
			site_buttons.close();
		}
		
		// Because of the else, only one of the two gamecenter views can open per frame.
		if (achievements_button.clicked)
		{
			gamecenter_handler.show_achievements();
			metrics.report_link_clicked("gc_achievements");
			site_buttons.close();
		}
		else
		if (leaderboards_button.clicked)
		{
			gamecenter_handler.show_leaderboard();
			metrics.report_link_clicked("gc_leaderboard");
			site_buttons.close();
		}
	}
	
	/// <summary>
	/// Runs each frame while the camera rests away from home. It keeps the back button and title
	/// shown, drives the active panel, then handles leaving. Backing out of the store's IAP view or
	/// a side ultralink view goes up one level; anything else returns home along the current path
	/// in reverse.
	/// </summary>
	private void sub_menu_update()
	{
		back_button.active = true;
		
		if (current_camera_pos != main_menu_camera_pos_enum.steel && current_camera_pos != main_menu_camera_pos_enum.quit)
		{
			title_panel.Play(true);
		}
		
		switch (current_camera_pos)
		{
		case main_menu_camera_pos_enum.store:
            dialogue_panel.speaker = dialogue_speaker_enum.berto;
			// The store switches to its main state and plays the enable sound only on entry,
			// because its state is no longer off after that.
			if (store_panel.state == store_panel_state_enum.off)
			{
				store_panel.state = store_panel_state_enum.main;
				globals.sound_master.play("SFX_UI_Store_Enable");
			}
			
			currency_panel.Play(true);
			break;
		case main_menu_camera_pos_enum.mission:
			mission_panel.check_buttons();
			break;
		case main_menu_camera_pos_enum.quit:
			// Quitting is skipped in the editor.
			if (quit_panel.yes_button.clicked && !Application.isEditor)
			{
				Time.timeScale = 0;
				Application.Quit();
			}
			break;
		}

		if (Input.GetKeyDown(KeyCode.Escape) || back_button.clicked || steel.return_to_main_menu || quit_panel.no_button.clicked)
		{
			globals.sound_master.play("SFX_UI_Main_Menu_Button_Back_Selected");
			if (current_camera_pos == main_menu_camera_pos_enum.store && store_panel.state == store_panel_state_enum.iap)
			{
				store_panel.state = store_panel_state_enum.main;
			}
			else
			if (current_camera_pos == main_menu_camera_pos_enum.ultralink_L
				|| current_camera_pos == main_menu_camera_pos_enum.ultralink_R)
			{
				// Returns to the middle ultralink view by reversing along the current path;
				// current_path itself is not changed.
				current_camera_pos = main_menu_camera_pos_enum.ultralink_M;
				forward = false;
			}
			else
			{
				metrics.report_menu_navigation("main");
				
				//do shit to destroy subsubpanels here before moving to main menu
				if (current_camera_pos == main_menu_camera_pos_enum.store)
				{
					globals.sound_master.play("SFX_UI_Store_Disable", store_panel.gameObject);
					store_panel.state = store_panel_state_enum.off;
					currency_panel.Play(false);
				}
				else if (current_camera_pos == main_menu_camera_pos_enum.ultralink_M)
				{
					dialogue_panel.showing = false;
					// Resets the path to the ultralink path reversed, starting from its last node,
					// so the camera travels back along it.
					set_camera_path(ultralink_camera_path, false);
				}
				else if (current_camera_pos == main_menu_camera_pos_enum.steel)
				{
					steel.minigame_mode = false;
				}
				else if (current_camera_pos == main_menu_camera_pos_enum.goals)
				{
					goals_panel.active = false;
				}
				else if (current_camera_pos == main_menu_camera_pos_enum.about)
				{
					about_panel.active = false;
				}
				else if (current_camera_pos == main_menu_camera_pos_enum.language)
				{
					language_panel.active = false;
				}
				else if (current_camera_pos == main_menu_camera_pos_enum.quit)
				{
					quit_panel.active = false;
				}
				
				back_button.active = false;
				
				// forward = false sends move_camera back toward node 0 of whichever path is
				// current.
				current_camera_pos = main_menu_camera_pos_enum.home;
				forward = false;
				
				title_panel.Play(false);
			}
		}
	}
	
	/// <summary>
	/// While a mission is loading, everything else, camera movement included, waits; the mission
	/// starts once the loading tween reaches 1.
	/// </summary>
	void Update()
	{
		if (mission_panel.loading)
		{
			if (mission_panel.loading_tween.tweenFactor >= 1)
			{
                globals.start_mission();
			}
			return;
		}
		
		// During travel the drawers and back button are hidden and only skip is offered; menu
		// logic resumes once camera_moving returns false.
		if (camera_moving())
		{
			if (current_camera_pos != main_menu_camera_pos_enum.home)
			{
				dialogue_panel.showing = false;
			}
			site_buttons.active = false;
			mute_buttons.active = false;
			test_buttons.active = false;
			
			back_button.active = false;
			skip_button.active = true;
			
			if (Input.GetKeyDown(KeyCode.S) || skip_button.clicked)
			{
				skip_to_destination();
				globals.sound_master.play("SFX_UI_Main_Menu_Button_Skip");
			}
		}
		else
		{
			skip_button.active = false;
			
			if (current_camera_pos == main_menu_camera_pos_enum.home)
			{
				main_menu_update();
			}
			else
			{
				sub_menu_update();
			}
		}
		
		// Debug scene buttons clear the mission and set max hp to 10 before loading; an empty
		// scene name does nothing.
		foreach (test_scene_class s in test_scene)
		{
			if (s.button && s.button.clicked && s.scene != string.Empty)
			{
				globals.mission = null;
				globals.max_current_hp = 10;
				Application.LoadLevel(s.scene);
				globals.sound_master.play("SFX_UI_Main_Menu_Button_Level_Selected");
			}
		}
		
		// Clears all saved prefs and achievements, then quits.
		if (_reset_data_button && _reset_data_button.clicked)
		{
			PlayerPrefs.SetInt("daily challenge progress", 0);
			gamecenter_handler.reset_achievements();
			PlayerPrefs.DeleteAll();
			Application.Quit();
			globals.sound_master.play("SFX_UI_Mission_Control_Button_Pressed");
		}
		
		// After the reload, Start shows the turbocharge dialogue unless mission 0 still counts as
		// a first visit.
		if (_reset_robro_button && _reset_robro_button.clicked)
		{
			globals.supercharge_ready = true;
			Application.LoadLevel(Application.loadedLevel);
		}
		
		if (_unlock_missions_button && _unlock_missions_button.clicked)
		{
			globals.unlock_all_missions();
			Application.LoadLevel(Application.loadedLevel);
		}
		
		if (_test_sale_button && _test_sale_button.clicked)
		{
			activate_test_sale();
		}
		
		// Runs last, so a path chosen by a button this frame starts moving right away.
		move_camera();
	}
}
