/*
 * Checks the results screen at the end of a mission. The helper boots, selects mission 0, sets the
 * result and score, and builds the results UI. That UI has three star tweens that do not autoplay,
 * one OK button and one retry button. Two victories check the payout, star count and saved best
 * score; a defeat checks the store prompt, the kept best score and the retry path.
 */
using UnityEngine;
using Xunit;

public class results_test : engine_test
{
	static results_UI_behavior results(mission_result_enum r, int score)
	{
		scenes.sound_master();
		scenes.boot();
		globals.set_current_mission(0);
		globals.mission_result = r;
		globals.mission_score = score;
		results_UI_behavior ui = null;
		host.load(() => {
			ui = scenes.build<results_UI_behavior>("results");
			ui.victory_panel.AddComponent<TweenRotation>();
			ui.score_label.gameObject.AddComponent<AudioSource>();
			ui.star = new tweenpath_behavior[3];
			ui.OK_button = new button_behavior[] { scenes.button("ok", ui.transform) };
			ui.retry_button = new button_behavior[] { scenes.button("retry", ui.transform) };
			// Each star runs from 0 to 1 over 0.3 s. Its factor stays at 0 until the screen starts
			// it, which the tests read as the star being earned.
			for (int i = 0; i < 3; i++)
			{
				ui.star[i] = scenes.build<tweenpath_behavior>("star " + i, ui.victory_panel.transform);
				ui.star[i].autoPlay = false;
				ui.star[i].duration = 0.3f;
				ui.star[i].range = new float_range { min = 0, max = 1 };
			}
		});
		return ui;
	}

	[Fact]
	public void a_victory_tallies_the_score_flips_the_stars_pays_and_saves_the_best_score()
	{
		results_UI_behavior ui = results(mission_result_enum.victory, 2500);
		int currency = globals.currency;
		host.frame();
		Assert.Equal(currency + 600, globals.currency);
		// The saved best is the mission score plus 600 coins worth POINTS_PER_COIN each.
		Assert.Equal(2500 + 600 * globals.POINTS_PER_COIN, globals.load_high_score(0));
		Assert.True(ui.new_best_score.active);
		Assert.True(globals.tutorial_step_finished(tutorial_step_enum.results));
		host.frames(3);
		// Three frames in, the third star has not yet started.
		Assert.Equal(0f, ui.star[2].factor);
		host.seconds(11);
		Assert.Equal("results score 8500", ui.score_label.text);
		Assert.True(ui.star[0].factor > 0 && ui.star[1].factor > 0 && ui.star[2].factor > 0);
		Assert.Equal("600", ui.currency_label.text);

		scenes.click(ui.OK_button[0]);
		host.frame();
		Assert.Equal("ms main menu", Application.loadedLevelName);
		no_errors();
	}

	[Fact]
	public void a_victory_below_the_first_threshold_pays_the_first_stars_reward()
	{
		// A score of 500 lies below mission 0's first threshold of 1000 from scenes.missions, so
		// only the first star shows and 100 is paid.
		results_UI_behavior ui = results(mission_result_enum.victory, 500);
		host.seconds(5);
		Assert.Equal(globals.STARTING_CURRENCY + 100, globals.currency);
		Assert.True(ui.star[0].factor > 0 && ui.star[1].factor == 0);
		Assert.Equal("100", ui.currency_label.text);
		no_errors();
	}

	[Fact]
	public void a_defeat_shows_the_progress_keeps_the_best_score_and_retry_restarts_the_mission()
	{
		// A saved best of 3000 for mission 0 is above this defeat's 900, so the saved best stays
		// at 3000.
		PlayerPrefs.SetInt("mission_score 0", 3000);
		results_UI_behavior ui = results(mission_result_enum.defeat, 900);
		int currency = globals.currency;
		host.frame();
		// the first defeat that can afford an upgrade sends the player to the store
		Assert.False(ui.retry_button[0].active);
		Assert.True(ui.tutorial_arrow.active);
		Assert.True(ui.store_button_highlight.active);
		// Retry is hidden on this first defeat, so the test shows it by hand in order to click it.
		ui.retry_button[0].active = true;
		Assert.False(ui.victory_panel.active);
		Assert.StartsWith("results progress\n", ui.progress_label.text);
		Assert.Equal(3000, globals.load_high_score(0));
		Assert.Equal(currency, globals.currency);

		scenes.click(ui.retry_button[0]);
		host.frame();
		// Retry reloads mission 0's init scene and sets the current scene back to -1.
		Assert.Equal("ms m1 init", Application.loadedLevelName);
		Assert.Equal(-1, globals.current_mission.current_scene);
		no_errors();
	}
}
