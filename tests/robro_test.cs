/*
 * Checks the robro supercharge timer and minigame from the main menu. Each visit reloads the menu
 * and builds it with a fixed minigame speed of 1 and a sweet spot from 0.3 to 0.5. The test visits
 * before and after the stored supercharge time has passed, checking the single notification each
 * visit schedules. It then plays every try and checks the reward for a perfect run.
 */
using UnityEngine;
using Xunit;

public class robro_test : engine_test
{
	static main_menu_behavior visit()
	{
		Application.LoadLevel("ms main menu");
		host.frame();
		main_menu_behavior m = null;
		host.load(() => {
			m = scenes.main_menu();
			robro_minigame_behavior robro = m.steel.minigame;
			robro.instructions_label.gameObject.AddComponent<TweenScale>();
			robro.sweet_spot_size = new float_range { min = 0.3f, max = 0.5f };
			robro.speed = new float_range { min = 1f, max = 1f };
		});
		host.frames(2);
		return m;
	}

	[Fact]
	public void the_timer_readies_the_supercharge_and_a_perfect_minigame_gives_continues_and_a_shield()
	{
		scenes.boot();
		PlayerPrefs.SetInt("mission_score 0", 100);
		main_menu_behavior m = visit();
		Assert.False(globals.supercharge_ready);
		Assert.Equal(globals.FIRST_ROBRO_HOURS * 3600, Assert.Single(EtceteraAndroid.notifications).delay);
		Assert.False(m.steel.button.active);

		// The stored time is a DateTime binary value one minute in the past. The supercharge is
		// therefore ready, and the next notification uses the recharge hours.
		PlayerPrefs.SetString("supercharge_time", System.DateTime.Now.AddMinutes(-1).ToBinary().ToString());
		m = visit();
		Assert.True(globals.supercharge_ready);
		Assert.Equal(globals.ROBRO_RECHARGE_HOURS * 3600, Assert.Single(EtceteraAndroid.notifications).delay);
		Assert.True(m.steel.button.active);
		int continues = globals.store_item[store_item_type_enum.consumable_continue].level;

		scenes.click(m.steel.button);
		host.frame();
		Assert.False(globals.supercharge_ready);
		Assert.Equal(main_menu_camera_pos_enum.steel, m.current_camera_pos);
		robro_minigame_behavior robro = m.steel.minigame;
		Assert.True(robro.gameObject.active);
		// Each try waits for the hold prompt, presses, holds until the meter fills to at least
		// 0.75, then releases.
		for (int i = 0; i < robro.max_tries; i++)
		{
			host.frames_until(() => robro.instructions_label.text == "robro hold", 200);
			UICamera.press(robro.main_button.gameObject);
			host.frames_until(() => robro.charge_meter.fillAmount >= 0.75f, 200);
			UICamera.release(robro.main_button.gameObject);
			host.frames(2);
		}
		host.frames(40);
		// A perfect run grants three continues and a shield, and shows the perfect dialogue.
		Assert.Equal(continues + 3, globals.store_item[store_item_type_enum.consumable_continue].level);
		Assert.True(globals.max_shielded);
		Assert.Equal("dialogue robro perfect", m.dialogue_panel.message.text);
		no_errors();
	}
}
