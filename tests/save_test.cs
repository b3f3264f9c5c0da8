/*
 * Writes a set of saved values to a prefs file: currency, a store level, a mission score, mission
 * progress, an ultralink, a tutorial step, goal progress and the music mute. It then restarts,
 * points PlayerPrefs at the same file and boots again, checking that each value comes back.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class save_test : engine_test
{
	[Fact]
	public void progress_survives_a_restart_through_player_prefs()
	{
		string file = Path.Combine(Directory.CreateTempSubdirectory().FullName, "prefs.txt");
		PlayerPrefs.file = file;
		scenes.boot();
		globals.change_currency(400);
		globals.store_item[store_item_type_enum.turborang].level = 3;
		globals.save_store_items();
		globals.set_current_mission(1);
		globals.mission_score = 2500;
		globals.save_mission_score();
		globals.set_current_mission(0);
		globals.current_mission.current_scene = 1;
		globals.save_mission_progress();
		globals.set_ultralink_collected(5);
		globals.set_tutorial_step_finished(tutorial_step_enum.flight);
		globals.increment_goal_progress(goal_type_enum.combat, 7);
		globals.save_current_goals();
		globals.toggle_music_mute();
		PlayerPrefs.Save();

		// Restarting clears the game state, so mission_count reads 0 until the next boot.
		restart();
		Assert.Equal(0, globals.mission_count);
		PlayerPrefs.file = file;
		// a new flag set before any is read keeps the saved ones
		globals.set_ultralink_collected(6);
		globals.set_tutorial_step_finished(tutorial_step_enum.health);
		scenes.boot();
		Assert.Equal(globals.STARTING_CURRENCY + 400, globals.currency);
		Assert.Equal(3, globals.store_item[store_item_type_enum.turborang].level);
		Assert.Equal(2500, globals.load_high_score(1));
		Assert.Equal(100, globals.load_mission_progress(1));
		// Mission 0 was saved at scene 1 of its two scenes and reads back as 50.
		Assert.Equal(50, globals.load_mission_progress(0));
		Assert.True(globals.ultralink_collected(5));
		Assert.False(globals.ultralink_collected(4));
		Assert.True(globals.tutorial_step_finished(tutorial_step_enum.flight));
		Assert.Equal(7, globals.current_goal[1].progress);
		Assert.True(globals.music_muted);
		no_errors();
	}
}
