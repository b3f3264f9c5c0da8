/*
 * Builds hack points and hackable objects in a combat arena and checks that Steel hacks a tapped
 * point, that the hacked actions activate their targets and pay coins, and that an aborted hack
 * loses its progress. hack_point makes a point with difficulty 2 and Steel's spot at (4, 0, -3).
 * Its first action activates the given hackable, and each extra hackable gets one more
 * trigger_activate action. The last test activates an ultralink container by hand and checks what
 * it shows and pays.
 */
using UnityEngine;
using Xunit;

public class hack_test : engine_test
{
	static hack_point_behavior hack_point(combat_maingame_behavior c, combat_hackable_behavior target, params combat_hackable_behavior[] more)
	{
		hack_point_behavior h = null;
		host.load(() => {
			h = scenes.build<hack_point_behavior>("hack point", c.arena.transform, scenes.shared);
			h.steel_pos.position = new Vector3(4, 0, -3);
			h.difficulty = 2;
			h.hackable = target;
			// One slot for the main target plus one for each extra hackable.
			h.hacked_action = new hacked_action_class[1 + more.Length];
			h.hacked_action[0] = new hacked_action_class { type = hacked_action_type_enum.trigger_activate, target = target.gameObject };
			for (int i = 0; i < more.Length; i++)
				h.hacked_action[i + 1] = new hacked_action_class { type = hacked_action_type_enum.trigger_activate, target = more[i].gameObject };
		});
		return h;
	}

	static combat_maingame_behavior running()
	{
		return scenes.combat_section(3, scenes.enemy_prefab("brute", 50, null).gameObject);
	}

	[Fact]
	public void steel_hacks_a_tapped_point_and_the_hackables_pay_their_coins()
	{
		combat_maingame_behavior c = running();
		combat_hack_drainer_behavior drainer = null;
		combat_hack_atm_behavior atm = null;
		host.load(() => {
			drainer = scenes.build<combat_hack_drainer_behavior>("drainer", c.arena.transform, scenes.shared);
			drainer.spawn_count = 4;
			drainer.pickup_value = 5;
			atm = scenes.build<combat_hack_atm_behavior>("atm", c.arena.transform, scenes.shared);
			atm.reward = 100;
		});
		hack_point_behavior h = hack_point(c, drainer, atm);
		// Clicks on the point only count once play is running in normal UI mode.
		host.frames_until(() => c.running && c.UI_mode == combat_UI_mode_enum.normal, 300);
		int currency = globals.currency;

		scenes.click(h.button);
		host.frame();
		// The click hands the point to solo_steel and activates him within one frame.
		Assert.Equal(h, c.solo_steel.hack_point);
		Assert.True(c.solo_steel.active);
		host.seconds(1f);
		// After one second the hack is under way but not yet finished, and the hack meter is
		// showing.
		Assert.True(h.progress > 0 && !h.hacked);
		Assert.True(globals.mission_UI.hack_meter.active);
		host.frames_until(() => h.hacked, 200);
		// Three seconds after the hack, Steel has let go of the point and the drainer has paid 4 ×
		// 5 = 20, plus 110 with the atm reward set to 100.
		host.seconds(3f);
		Assert.Null(c.solo_steel.hack_point);
		Assert.Equal(currency + 4 * 5 + 110, globals.currency);
		no_errors();
	}

	[Fact]
	public void an_aborted_hack_loses_its_progress_and_steel_returns()
	{
		combat_maingame_behavior c = running();
		combat_hack_atm_behavior atm = null;
		host.load(() => atm = scenes.build<combat_hack_atm_behavior>("atm", c.arena.transform, scenes.shared));
		hack_point_behavior h = hack_point(c, atm);
		host.frames_until(() => c.running && c.UI_mode == combat_UI_mode_enum.normal, 300);
		int currency = globals.currency;
		scenes.click(h.button);
		host.seconds(1.2f);
		Assert.True(h.progress > 0);
		// Aborting sets progress straight back to 0; two seconds later Steel is inactive and no
		// coins were paid.
		h.abort_hack();
		Assert.Equal(0f, h.progress);
		host.seconds(2f);
		Assert.False(c.solo_steel.active);
		Assert.Equal(currency, globals.currency);
		no_errors();
	}

	[Fact]
	public void an_opened_container_shows_its_ultralink_once_and_then_pays_coins_spawn_count_times()
	{
		combat_maingame_behavior c = running();
		combat_hack_ultralink_container_behavior box = null;
		host.load(() => {
			box = scenes.build<combat_hack_ultralink_container_behavior>("container", c.arena.transform, scenes.shared);
			box.ultralink.number = 3;
			box.spawn_count = 3;
			box.pickup_value = 7;
		});
		host.frame();
		int currency = globals.currency;
		// The first activation shows ultralink number 3 and pays nothing.
		box.Activate();
		host.seconds(2);
		Assert.True(box.ultralink.gameObject.active);
		Assert.Equal(currency, globals.currency);

		globals.set_ultralink_collected(3);
		// Once ultralink 3 is collected, activation pays coins instead: 3 spawns × 7 = 21.
		box.Activate();
		host.seconds(2);
		Assert.Equal(currency + 3 * 7, globals.currency);
		no_errors();
	}
}
