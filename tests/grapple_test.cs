/*
 * Plays a grapple against a brute from grapple_enemy_prefab. Holding the enemy button throws the
 * turborang, tapping the enemy's node starts the grapple, and an M swipe followed by tilt targets
 * wins it. running waits until the first enemy is idle, and next picks the first active target
 * that is not a coin. The second test sets the strength panel up by hand and checks what a coin
 * target pays.
 */
using UnityEngine;
using Xunit;

public class grapple_test : engine_test
{
	static combat_maingame_behavior running(params GameObject[] spawn)
	{
		combat_maingame_behavior c = scenes.combat_section(3, spawn);
		host.frames_until(() => c.running && c.enemy.Count > 0 && c.enemy[0].state == enemy_state_enum.idle, 300);
		return c;
	}

	static strength_tilt_target_behavior next(strength_tilt_behavior tilt)
	{
		return tilt.target.Find(t => t.active && !t.coin);
	}

	[Fact]
	public void a_held_enemy_button_throws_the_turborang_and_the_M_swipe_and_tilt_win_the_grapple()
	{
		combat_maingame_behavior c = running(scenes.grapple_enemy_prefab("brute", 3, 2).gameObject);
		enemy_behavior e = c.enemy[0];

		// A press held for 0.3 seconds does not start a throw yet; by 0.7 seconds Max is throwing.
		UICamera.press(e.button.gameObject);
		host.seconds(0.3f);
		Assert.NotEqual(max_combat_state_enum.throwing_turborang, c.max.state);
		host.seconds(0.4f);
		Assert.Equal(max_combat_state_enum.throwing_turborang, c.max.state);
		// The throw event is sent by hand, and the hit takes the enemy from 3 hp to 2 while Max
		// stays on node 0.
		c.max.model.SendMessage("throw_turborang");
		host.seconds(0.5f);
		UICamera.release(e.button.gameObject);
		Assert.Equal(2, e.hp);
		Assert.Equal(0, c.max.current_node);

		UICamera.press(c.node[e.node].reticule.button.gameObject);
		// Tapping the enemy's node leads to grapple_ready with hp down from 2 to 1.
		host.frames_until(() => e.state == enemy_state_enum.grapple_ready, 100);
		Assert.Equal(1, e.hp);
		host.frames_until(() => c.UI_mode == combat_UI_mode_enum.strength_init, 100);
		// Four vertical strokes of 200, up, down, up, down, are the M swipe that switches Max and
		// the UI to strength mode.
		foreach (Vector2 stroke in new Vector2[] { new Vector2(0, 200), new Vector2(0, -200), new Vector2(0, 200), new Vector2(0, -200) })
			scenes.swipe(stroke);
		host.frames_until(() => c.UI_mode == combat_UI_mode_enum.strength, 200);
		Assert.Equal(max_combat_mode_enum.strength, c.max.mode);
		Assert.Equal(enemy_state_enum.grappling, e.state);

		strength_tilt_behavior tilt = globals.mission_UI.strength_challenge_panel;
		int held = 0;
		// held caps the loop at 5 so a target that is never caught cannot keep it going, and with
		// this setup exactly 2 targets appear.
		for (strength_tilt_target_behavior t = next(tilt); t != null && held < 5; t = next(tilt))
		{
			host.frames_until(() => {
				// Each frame the tilt axis is set to the target's x divided by 2 × max_x, which
				// steers toward the target until it is caught.
				Input.axes["Horizontal"] = t.transform.localPosition.x / (2 * tilt.max_x);
				return !t.active;
			}, 200);
			held++;
		}
		Assert.Equal(2, held);
		Input.axes["Horizontal"] = 0;
		host.frame();
		Assert.False(tilt.active);
		int score = globals.mission_score;
		// The hit event kills the enemy and adds STRENGTH_MOMENT_WIN_POINTS plus the enemy's own
		// points.
		c.max.strength_model.SendMessage("hit_enemy");
		host.frame();
		Assert.Equal(enemy_state_enum.dead, e.state);
		Assert.Equal(score + globals.STRENGTH_MOMENT_WIN_POINTS + e.points, globals.mission_score);
		no_errors();
	}

	[Fact]
	public void a_coin_target_pays_the_value_the_tilt_computes_for_targets_beyond_its_maximum()
	{
		scenes.boot();
		globals.store_item[store_item_type_enum.turbo_strength].level = 2;
		scenes.mission_UI();
		strength_tilt_behavior tilt = globals.mission_UI.strength_challenge_panel;
		tilt.difficulty = 1;
		// With turbo_strength at level 2, difficulty 1 and max_targets 2, two targets are active
		// and one of them is a coin.
		tilt.max_targets = 2;
		tilt.active = true;
		host.frame();
		strength_tilt_target_behavior coin = tilt.target.Find(t => t.active && t.coin);
		Assert.Equal(2, tilt.target.FindAll(t => t.active).Count);
		int currency = globals.currency;
		host.frames_until(() => {
			Input.axes["Horizontal"] = coin.transform.localPosition.x / (2 * tilt.max_x);
			return !coin.active;
		}, 200);
		// With these settings, catching the coin pays one more than base_coin_value.
		Assert.Equal(currency + tilt.base_coin_value + 1, globals.currency);
		no_errors();
	}
}
