/*
 * Drives a booted mission's pause flow from start to finish. It sets up mission 0 with one
 * ultralink collected and a daily challenge progress of 3, and starts a one-enemy combat. It then
 * pauses, resumes, pauses again and quits, checking the time scale and the pause panel after each
 * click.
 */
using UnityEngine;
using Xunit;

public class pause_test : engine_test
{
	[Fact]
	public void pause_stops_time_and_shows_progress_resume_restarts_it_and_quit_returns_to_the_menu()
	{
		scenes.boot();
		globals.set_current_mission(0);
		globals.set_ultralink_collected(1);
		globals.daily_challenge_progress = 3;
		scenes.mission_UI();
		combat_maingame_behavior c = scenes.combat(3, scenes.enemy_prefab("brute", 50, null).gameObject);
		host.frames_until(() => c.running && c.UI_mode == combat_UI_mode_enum.normal, 300);
		pause_panel_behavior panel = globals.mission_UI.pause_panel;

		scenes.click(globals.mission_UI.pause_button);
		host.frame();
		Assert.True(c.paused);
		Assert.Equal(0f, Time.timeScale);
		Assert.True(panel.active);
		// Mission 0's ultralink list from scenes.missions has two entries and one is marked
		// collected, so the label reads 1 of 2 and the fill is half.
		Assert.Equal("1 / 2\npause ultralink count", panel.ultralink_collected_label.text);
		Assert.Equal(0.5f, panel.ultralink_collected_sprite.fillAmount);
		// A progress of 3 shows the first three letters in one colour and the remaining letters
		// grey.
		Assert.Equal("[00ffff]M A X [-][444444]S T E E L[-]", panel.daily_challenge_letters.text);
		Assert.False(panel.store_button.active);
		// A full second of game time passes while paused, and the combat stays paused.
		host.seconds(1);
		Assert.True(c.paused);

		scenes.click(panel.resume_button);
		host.frame();
		Assert.False(c.paused);
		Assert.Equal(1f, Time.timeScale);
		Assert.False(panel.active);

		scenes.click(globals.mission_UI.pause_button);
		host.frame();
		scenes.click(panel.quit_button);
		host.frame();
		Assert.Equal("ms main menu", Application.loadedLevelName);
		Assert.Equal(1f, Time.timeScale);
		no_errors();
	}
}
