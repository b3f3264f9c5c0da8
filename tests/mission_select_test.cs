/*
 * Builds mission select buttons, each with three stars, seeds saved scores and progress in
 * PlayerPrefs, and checks the stars, locks, best scores and total shown. A locked mission does not
 * start; an unlocked one loads its init scene. mission_init_behavior then resets the score and hp
 * and loads the mission's first rush scene.
 */
using UnityEngine;
using Xunit;

public class mission_select_test : engine_test
{
	static main_menu_behavior menu_with_mission_buttons(int count)
	{
		scenes.boot();
		main_menu_behavior m = null;
		host.load(() => {
			m = scenes.main_menu();
			mission_control_panel_behavior panel = m.mission_panel;
			panel.mission_button = new mission_select_button_behavior[count];
			for (int i = 0; i < count; i++)
			{
				panel.mission_button[i] = scenes.build<mission_select_button_behavior>("mission " + i, panel.transform);
				panel.mission_button[i].star = new UISprite[3];
				for (int s = 0; s < 3; s++)
					panel.mission_button[i].star[s] = scenes.child("star " + s, panel.mission_button[i].transform).AddComponent<UISprite>();
			}
		});
		return m;
	}

	[Fact]
	public void stars_locks_and_best_scores_show_and_a_chosen_mission_starts()
	{
		// A score of 1500 for mission 0 gives two stars, and 40 progress on mission 1 shows as
		// "40%" and unlocks it, while mission 2 with no saved data stays locked.
		PlayerPrefs.SetInt("mission_score 0", 1500);
		PlayerPrefs.SetInt("mission_progress 1", 40);
		main_menu_behavior m = menu_with_mission_buttons(3);
		mission_control_panel_behavior panel = m.mission_panel;
		host.frames(2);
		scenes.click(m.mission_button);
		// Six seconds lets the camera reach the mission view before the labels are checked.
		host.seconds(6);
		Assert.Equal(2, panel.mission_button[0].star_rating);
		Assert.Equal("mission best: 1,500", panel.mission_button[0].high_score.text);
		Assert.Equal("mission best: 40%", panel.mission_button[1].high_score.text);
		Assert.False(panel.mission_button[1].locked);
		Assert.True(panel.mission_button[2].locked);
		Assert.Equal("mission total score: 1,500", panel.total_score_label.text);

		// Clicking the locked button does not start loading.
		scenes.click(panel.mission_button[2]);
		host.frame();
		Assert.False(panel.loading);
		scenes.click(panel.mission_button[1]);
		// Choosing mission 1 makes it the current mission and loads "ms m2 init".
		host.seconds(2);
		Assert.Equal("ms m2 init", Application.loadedLevelName);
		Assert.Equal(1, globals.current_mission_number);

		globals.mission_score = 77;
		globals.max_current_hp = 1;
		// Init sets the score back to 0 and hp to the maximum, whatever they were before, and
		// loads "ms m2 rush" additively as the current scene.
		host.load(() => scenes.build<mission_init_behavior>("init"));
		host.frame();
		Assert.Equal(0, globals.mission_score);
		Assert.Equal(globals.max_maximum_hp, globals.max_current_hp);
		Assert.Equal("ms m2 rush", globals.current_scene_name);
		Assert.Contains("ms m2 rush", Application.additive_loaded);
		no_errors();
	}
}
