/*
 * Checks mission 0's three current goals: counting progress, collecting a finished goal on the
 * goals panel, its replacement, the prize bar that a collection fills, and the route to the
 * results scene.
 */
using UnityEngine;
using Xunit;

public class goals_test : engine_test
{
	[Fact]
	public void a_finished_goal_is_collected_on_the_panel_replaced_and_fills_the_prize_bar()
	{
		scenes.boot();
		globals.set_current_mission(0);
		scenes.mission_UI();
		host.frame();
		Assert.Equal(new[] { goal_type_enum.cactus, goal_type_enum.combat, goal_type_enum.coins }, System.Array.ConvertAll(globals.current_goal, g => g.type));
		// Starting the prize bar one short of PRIZE_PROGRESS_MAX means a single collection fills
		// it; it then drops back to 0 and gives one continue.
		globals.goal_prize_progress = globals.PRIZE_PROGRESS_MAX - 1;
		int currency = globals.currency;
		int continues = globals.store_item[store_item_type_enum.consumable_continue].level;

		// Two cactus increments reach that goal's target of 2, while 4 combat increments stay
		// short of 10.
		globals.increment_goal_progress(goal_type_enum.cactus, 1);
		globals.increment_goal_progress(goal_type_enum.combat, 4);
		globals.increment_goal_progress(goal_type_enum.cactus, 1);
		Assert.True(globals.current_goal[0].done);
		Assert.False(globals.current_goal[1].done);
		// Finishing a goal pays nothing yet; GOAL_REWARD is paid only when it is collected on the
		// panel.
		Assert.Equal(currency, globals.currency);

		goals_panel_behavior panel = globals.mission_UI.goals_panel;
		panel.check_goals(mission_result_enum.victory);
		host.frame();
		Assert.True(panel.active);
		// While a finished goal waits to be collected, the ok button reads "collect".
		Assert.Equal("collect", panel.ok_button.label.text);
		Assert.Equal("2 / 2", panel.item[0].progress_label.text);
		Assert.Equal("4 / 10", panel.item[1].progress_label.text);

		scenes.click(panel.ok_button);
		host.frame();
		Assert.Equal(currency + globals.GOAL_REWARD, globals.currency);
		// The collected goal is replaced by friendly_fire starting at 0, the other goals keep
		// their progress, and the new type is saved under "current goal type 0".
		Assert.Equal(goal_type_enum.friendly_fire, globals.current_goal[0].type);
		Assert.Equal(0, globals.current_goal[0].progress);
		Assert.Equal(4, globals.current_goal[1].progress);
		Assert.Equal(0, globals.goal_prize_progress);
		Assert.Equal(continues + 1, globals.store_item[store_item_type_enum.consumable_continue].level);
		Assert.Equal((int)goal_type_enum.friendly_fire, PlayerPrefs.GetInt("current goal type 0"));
		Assert.Equal("ok", panel.ok_button.label.text);

		// Once nothing is left to collect, the button reads "ok", and the next click closes the
		// panel and loads the results scene.
		scenes.click(panel.ok_button);
		host.frame();
		Assert.False(panel.active);
		Assert.Contains("ms results", Application.additive_loaded);
		no_errors();
	}

	[Fact]
	public void with_no_goal_finished_the_panel_stays_shut_and_a_streak_resets_only_while_unfinished()
	{
		scenes.boot();
		scenes.mission_UI();
		host.frame();
		globals.current_goal[2].type = goal_type_enum.coin_streak;
		globals.current_goal[2].target = 25;
		globals.increment_goal_progress(goal_type_enum.coin_streak, 10);
		// While the streak is below its target of 25, a reset brings it back to 0.
		globals.reset_goal_progress(goal_type_enum.coin_streak);
		Assert.Equal(0, globals.current_goal[2].progress);
		globals.increment_goal_progress(goal_type_enum.coin_streak, 30);
		// Once 30 has passed the target, a reset no longer changes the progress.
		globals.reset_goal_progress(goal_type_enum.coin_streak);
		Assert.Equal(30, globals.current_goal[2].progress);

		// Clearing done leaves no goal finished, so the panel never opens and check_goals goes
		// straight to loading the results scene.
		globals.current_goal[2].done = false;
		globals.mission_UI.goals_panel.check_goals(mission_result_enum.defeat);
		Assert.False(globals.mission_UI.goals_panel.active);
		Assert.Contains("ms results", Application.additive_loaded);
		no_errors();
	}
}
