/*
 * Brings a rush scene to the continue panel after a defeat and checks its yes and no buttons.
 * defeated sets the Android platform, mission 0 at scene 1, a finished results step and a given
 * number of continues. It then opens the panel and waits 1.2 seconds before returning it, so the
 * buttons are ready to be clicked. The tests cover spending a continue, the in-app purchase path
 * when none are left, and going on to the results.
 */
using UnityEngine;
using Xunit;

public class continue_test : engine_test
{
	static continue_panel_behavior defeated(int continues)
	{
		globals.platform = platform_enum.android_play;
		scenes.boot();
		globals.set_current_mission(0);
		globals.current_mission.current_scene = 1;
		globals.current_scene_name = "ms m1 rush";
		globals.set_tutorial_step_finished(tutorial_step_enum.results);
		globals.store_item[store_item_type_enum.consumable_continue].level = continues;
		scenes.mission_UI();
		host.frame();
		globals.mission_UI.continue_panel.active = true;
		host.seconds(1.2f);
		return globals.mission_UI.continue_panel;
	}

	[Fact]
	public void yes_spends_a_continue_and_restarts_the_section()
	{
		continue_panel_behavior panel = defeated(2);
		globals.mission_score = 7000;
		// The token count is shown with two digits, so 2 continues read "02".
		Assert.Equal("02", panel.token_count.text);
		scenes.click(panel.yes_button);
		host.frame();
		Assert.Equal(1, globals.store_item[store_item_type_enum.consumable_continue].level);
		Assert.Contains("ms m1 rush", Application.additive_loaded);
		// Continuing cuts the 7000 score set above to 2000 and refills hp to the maximum, while
		// the section scene loads again.
		Assert.Equal(2000, globals.mission_score);
		Assert.Equal(globals.max_maximum_hp, globals.max_current_hp);
		Assert.False(panel.gameObject.active);
		no_errors();
	}

	[Fact]
	public void with_no_continues_the_purchase_is_asked_and_only_a_paid_one_adds_them()
	{
		continue_panel_behavior panel = defeated(0);
		scenes.click(panel.yes_button);
		host.frames(2);
		// With zero continues, yes only asks for a purchase: the count stays at 0 and nothing is
		// loaded.
		Assert.Contains("com.game.continues", GoogleIAB.purchases_asked);
		Assert.Equal(0, globals.store_item[store_item_type_enum.consumable_continue].level);
		Assert.Empty(Application.additive_loaded);

		// This makes the next purchase succeed, so the second click adds CONTINUES_PER_IAP
		// continues and consumes the product.
		GoogleIAB.pay_next_purchase();
		scenes.click(panel.yes_button);
		host.frames(2);
		Assert.Equal(globals.CONTINUES_PER_IAP, globals.store_item[store_item_type_enum.consumable_continue].level);
		Assert.Contains("com.game.continues", GoogleIAB.consumed);
		// A paid purchase only adds continues; it does not restart the section.
		Assert.Empty(Application.additive_loaded);
		no_errors();
	}

	[Fact]
	public void no_goes_to_the_goals_check_and_then_the_defeat_results()
	{
		continue_panel_behavior panel = defeated(3);
		scenes.click(panel.no_button);
		host.frame();
		Assert.Equal(mission_result_enum.defeat, globals.mission_result);
		Assert.Contains("ms results", Application.additive_loaded);
		// Choosing no spends nothing, and all three continues remain.
		Assert.Equal(3, globals.store_item[store_item_type_enum.consumable_continue].level);
		no_errors();
	}
}
