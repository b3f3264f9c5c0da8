/*
 * Shows the end-of-mission goal panel and lets the player cash in finished goals. check_goals
 * opens the panel in collect mode when at least one current goal is done, and otherwise goes
 * straight to the results screen. In collect mode the first ok_button click runs collect, which
 * pays out the done goals, advances the prize meter and redraws the panel. A later click closes
 * the panel and loads the results. Showing the panel through active refreshes the goal rows and
 * prize pips and saves the goals.
 */
using UnityEngine;

public class goals_panel_behavior : MonoBehaviour {

	public goal_item_behavior[] item;
	public bool active {
		get { return gameObject.active; }
		set { 
			gameObject.SetActiveRecursively(value); 
			if (value) { update_items(); }
		}
	}

	public System.Collections.Generic.List<prize_pip_behavior> prize_pip;
	public Color incomplete_check_color = Color.gray;
	public Color complete_check_color = Color.green;
	public button_behavior ok_button;
	public TweenScale prize_icon_holder;
	public UILabel prize_description;

	public int prize_area_width = 200;

	/// <summary>
	/// _collecting makes the next ok_button click run collect. _game_over makes closing the panel
	/// load the results instead of reopening the pause panel.
	/// </summary>
	bool _collecting;
	bool _game_over;
	mission_result_enum _mission_result;

	/// <summary>
	/// Stores r so that the results load later with the same result once the player has finished
	/// collecting.
	/// </summary>
	public void check_goals(mission_result_enum r) {
		_mission_result = r;
		
		bool any_complete = false;
		for (int i = 0; i < globals.CONCURRENT_GOALS; i++) {
			if (globals.current_goal[i].done) { any_complete = true; }
		}
		
		if (any_complete) {
			active = true;
			ok_button.label.text = Localization.instance.Get("collect");
			_collecting = true;
			_game_over = true;
			globals.mission_UI.health_bar.active = false;
			globals.mission_UI.show_score_and_currency(true);
			GetComponent<TweenScale>().Play(true);
		} else {
			globals.load_results(_mission_result);
		}
	}
	
	/// <summary>
	/// Clones pip 0 under the same parent until there are PRIZE_PROGRESS_MAX pips, lays them out
	/// left to right and lights the first goal_prize_progress of them. pip_width uses integer
	/// division: if prize_area_width were 200 and the max were 3, each pip is 66 wide and the pips
	/// sit at x 0, 66 and 132.
	/// </summary>
	void update_prize_pips() {
		if (!prize_pip[0]) {
			Debug.LogWarning("no prize pip 0!");
			return;
		} 
		
		while (prize_pip.Count < globals.PRIZE_PROGRESS_MAX) {
			prize_pip_behavior new_pip = Instantiate(prize_pip[0]) as prize_pip_behavior;
			new_pip.transform.parent = prize_pip[0].transform.parent;
			new_pip.transform.localScale = prize_pip[0].transform.localScale;
			prize_pip.Add(new_pip);
		}
		
		for (int i = 0; i < prize_pip.Count; i++) {
			float pip_width = prize_area_width / globals.PRIZE_PROGRESS_MAX;
			prize_pip[i].width = pip_width;
			prize_pip[i].transform.localPosition = new Vector3(pip_width * i, 0, 0);
			prize_pip[i].lit = i < globals.goal_prize_progress;
			if (i >= globals.PRIZE_PROGRESS_MAX) {
				prize_pip[i].gameObject.SetActiveRecursively(false);
				Debug.LogWarning("there are more prize pips than globals.PRIZE_PROGRESS_MAX for some reason.");
			}
		}
		
		prize_description.text = Localization.instance.Get("prize description").Replace("[x]",globals.PRIZE_PROGRESS_MAX.ToString());
	}

	void update_items() {
		if (item.Length != globals.CONCURRENT_GOALS) {
			Debug.LogWarning("number of items on goals panel (" + item.Length + ") doesn't match globals.CONCURRENT_GOALS (" + 
				globals.CONCURRENT_GOALS + ")! Aborting!");
			return;
		}

		for (int i = 0; i < globals.CONCURRENT_GOALS; i++) {
			item[i].check_sprite.color = globals.current_goal[i].done ? complete_check_color : incomplete_check_color;
			// The localized text is looked up by goal type, and its [x] is replaced with the
			// goal's target.
			string description = Localization.instance.Get("goal description " + globals.current_goal[i].type);
			description = description.Replace("[x]", globals.current_goal[i].target.ToString());
			item[i].description_label.text = description;
			// Large numbers switch to a percentage capped at 1000. Progress 150 of target 200
			// shows "75%", and progress 5000 of 200 shows "1000%". Smaller numbers show as "3 /
			// 10".
			if (globals.current_goal[i].target > 99 || globals.current_goal[i].progress > 99) {
				float percent_complete = globals.current_goal[i].progress*100f/globals.current_goal[i].target;
				if (percent_complete > 1000) { percent_complete = 1000; }
				item[i].progress_label.text = percent_complete.ToString("##0.#") + "%";
			} else {
				item[i].progress_label.text = globals.current_goal[i].progress.ToString() + 
															" / " + globals.current_goal[i].target.ToString();
			}
			item[i].reward_label.text = globals.GOAL_REWARD.ToString();
		}
		if (ok_button) { ok_button.label.text = Localization.instance.Get("ok"); }
		update_prize_pips();
		globals.save_current_goals();
	}

	/// <summary>
	/// Each done goal is collected and adds one to goal_prize_progress. When the total reaches the
	/// max, one continue consumable is granted and the max is subtracted, so the remainder carries
	/// over. With a max of 5, progress 4 plus two goals gives 6, which grants one continue and
	/// leaves progress at 1.
	/// </summary>
	void collect() {
		for (int i = 0; i < globals.CONCURRENT_GOALS; i++) {
			if (globals.current_goal[i].done) {
				globals.collect_current_goal(i);
				item[i].play_tween();
				if (globals.mission_UI) {
					globals.mission_UI.new_flying_coin_cluster_from_UI(item[i].reward_label.transform.position, true, 
																														globals.FLYING_COINS_PER_GOAL_REWARD);
				}
				globals.goal_prize_progress++;
			}
		}
		if (globals.goal_prize_progress >= globals.PRIZE_PROGRESS_MAX) {
			globals.store_item[store_item_type_enum.consumable_continue].level++;
			globals.goal_prize_progress -= globals.PRIZE_PROGRESS_MAX;
			prize_icon_holder.Reset();
			prize_icon_holder.Play(true);
		}
		// Redrawing also sets the button label back to ok, and clearing _collecting makes the next
		// click close the panel.
		update_items();
		_collecting = false;
	}

	void Update() {
		if (ok_button && ok_button.clicked) {
			if (!_collecting) {
				active = false;
				if (_game_over) {
					globals.load_results(_mission_result);
				} else {
					globals.mission_UI.pause_panel.active = true;
				}
			} else {
				collect();
				globals.sound_master.play("SFX_UI_Coin_Fountain");
			}
			globals.sound_master.play("SFX_UI_Main_Menu_Button_Back_Selected");
			globals.mission_UI.play_tap_vfx(ok_button.transform.position);
		}
	}
}
