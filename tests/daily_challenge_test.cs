/*
 * Runs a rush built from coin pieces, with the daily challenge placed in piece range 6–7 and
 * progress at 7. Reaching the letter moves progress to 8, marks the challenge complete and adds
 * one continue. daily_challenge_time_check then resets progress only once the stored time lies in
 * the past.
 */
using UnityEngine;
using Xunit;

public class daily_challenge_test : engine_test
{
	[Fact]
	public void the_runs_letter_completes_the_challenge_which_pays_and_restarts_a_day_later()
	{
		scenes.boot();
		globals.set_tutorial_step_finished(tutorial_step_enum.health);
		globals.daily_challenge_progress = 7;
		int continues = globals.store_item[store_item_type_enum.consumable_continue].level;
		scenes.mission_UI();
		rush_path_behavior coins = scenes.coin_piece(5, 10);
		rush_maingame_behavior r = scenes.rush(6, coins, coins, coins, coins);
		r.daily_challenge_piece_range = new int_range(6, 7);
		globals.max_current_hp = globals.max_maximum_hp;
		int currency = globals.currency;
		// The run lasts until the dolly passes z = 100, which is up to 900 frames and past the
		// challenge's piece range.
		host.frames_until(() => r.dolly.position.z > 100, 900);

		Assert.Equal(8, globals.daily_challenge_progress);
		Assert.True(globals.daily_challenge_complete);
		Assert.Equal(continues + 1, globals.store_item[store_item_type_enum.consumable_continue].level);
		// one bonus coin became the letter, the others paid
		Assert.Equal(currency + 4 * 1 + 3 * 5, globals.currency);

		// Right after completion the stored time is still ahead, so the check leaves progress at
		// 8.
		globals.daily_challenge_time_check();
		Assert.Equal(8, globals.daily_challenge_progress);
		// Storing a time one hour ago, as the binary DateTime form the key holds, makes the next
		// check reset progress to 0 and write "-1".
		PlayerPrefs.SetString("daily_challenge_time", System.DateTime.Now.AddHours(-1).ToBinary().ToString());
		globals.daily_challenge_time_check();
		Assert.Equal(0, globals.daily_challenge_progress);
		Assert.Equal("-1", PlayerPrefs.GetString("daily_challenge_time"));
		no_errors();
	}
}
