/*
 * Drives combat sections frame by frame through the host and scenes helpers, and checks their
 * rules from the game state that follows. The first class plays one whole section: Max moves to a
 * tapped node, the enemy there dies, and the next scene is loaded additively. The second class
 * starts sections with running and waits for the first enemy to attack with attacking. It then
 * checks bullets, the pulse gauge, which nodes are offered, defeat at zero hp and the starting
 * dialogue. Each test ends with no_errors, so any error the host logged fails it.
 */
using UnityEngine;
using Xunit;

public class combat_test : engine_test
{
	[Fact]
	public void max_moves_to_a_tapped_node_beats_the_enemy_there_and_the_section_is_won()
	{
		bullet_behavior bullet = scenes.bullet_prefab(0.5f, 1);
		enemy_behavior grunt = scenes.enemy_prefab("grunt", 2, bullet);
		combat_maingame_behavior c = scenes.combat_section(3, grunt.gameObject);
		// Play has to be running before any enemy spawns or reticule is checked, so the test waits
		// up to 200 frames for it.
		host.frames_until(() => c.running, 200);
		no_errors();
		Assert.True(c.running);
		host.frames_until(() => c.enemy.Count > 0, 100);
		enemy_behavior e = c.enemy[0];
		// Max starts on node 0, so an enemy on any other node can only be reached by moving, which
		// the press below has to trigger.
		Assert.NotEqual(0, e.node);
		// Saved here and compared at the end, so the whole section must be won without Max losing
		// any health.
		int hp = globals.max_current_hp;

		host.frames_until(() => c.node[e.node].reticule.gameObject.active, 100);
		// A press on the enemy's node reticule is taken as a move order, and a single frame later
		// Max is already moving.
		UICamera.press(c.node[e.node].reticule.button.gameObject);
		host.frame();
		Assert.True(c.max.moving);
		host.frames_until(() => e.state == enemy_state_enum.dying, 200);
		// When the enemy starts dying, Max has to be standing on the enemy's node, so the move
		// finished before the fight did.
		Assert.Equal(e.node, c.max.current_node);
		// The grunt prefab was built with 2 as its second argument; the score has to cover at
		// least two punches' worth of points plus 100 more.
		Assert.True(globals.mission_score >= 2 * globals.POINTS_PER_PUNCH + 100);
		// The dying animation's die event is sent by hand, which lets the section end and the next
		// one load.
		e.model.SendMessage("die");
		host.frames_until(() => Application.additive_loaded.Contains("ms m1 rush"), 300);
		Assert.Contains("ms m1 rush", Application.additive_loaded);
		Assert.Equal(hp, globals.max_current_hp);
		no_errors();
	}
}

public class combat_rules_test : engine_test
{
	static combat_maingame_behavior running(params GameObject[] spawn)
	{
		combat_maingame_behavior c = scenes.combat_section(3, spawn);
		// With a 10-unit pip spacing, the hp loss effect lands at a predictable spot: when hp
		// drops from 5 to 4, the emptied pip sits 4 × 10 = 40 units right of the bar.
		globals.mission_UI.health_bar.pip_h_spacing = 10;
		host.frames_until(() => c.running, 200);
		return c;
	}

	static enemy_behavior attacking(combat_maingame_behavior c)
	{
		// The shoot messages in the tests are only sent after this wait, once the first enemy's
		// state reads attacking.
		host.frames_until(() => c.enemy.Count > 0 && c.enemy[0].state == enemy_state_enum.attacking, 200);
		return c.enemy[0];
	}

	[Fact]
	public void a_tapped_bullet_is_shot_down_and_an_untouched_one_hurts_max()
	{
		combat_maingame_behavior c = running(scenes.enemy_prefab("gunner", 5, scenes.bullet_prefab(0.5f, 1)).gameObject);
		enemy_behavior e = attacking(c);
		// The shoot event adds its bullet to c.bullet within the same call, without waiting for a
		// frame.
		e.model.SendMessage("shoot");
		Assert.Single(c.bullet);
		bullet_behavior b = c.bullet[0];
		host.frames(2);
		// A click on a bullet in flight removes it by the next frame and leaves hp at 5.
		scenes.click(b.button);
		host.frame();
		Assert.Empty(c.bullet);
		Assert.Equal(5, globals.max_current_hp);

		e.model.SendMessage("shoot");
		// 2.5 seconds is enough for the untouched bullet to land, so hp goes from 5 to 4 and the
		// bullet list empties.
		host.seconds(2.5f);
		Assert.Empty(c.bullet);
		Assert.Equal(4, globals.max_current_hp);
		// the loss effect marks the pip that was emptied
		health_bar_behavior bar = globals.mission_UI.health_bar;
		Assert.Equal(bar.transform.position.x + 40, bar.hp_loss_vfx.transform.position.x, 3);

		// off the nodes, a volley of more shots than nodes sends one bullet to each node
		e.node = -1;
		e.set_current_action_by_name("attack");
		e.model.SendMessage("multishot", 5);
		// Five shots across three nodes produce only three bullets, one per node.
		Assert.Equal(3, c.bullet.Count);
		no_errors();
	}

	[Fact]
	public void a_full_pulse_gauge_clears_the_bullets_and_an_empty_one_does_not()
	{
		combat_maingame_behavior c = running(scenes.enemy_prefab("gunner", 5, scenes.bullet_prefab(0.1f, 1)).gameObject);
		enemy_behavior e = attacking(c);
		e.model.SendMessage("shoot");
		e.model.SendMessage("shoot");
		Assert.Equal(2, c.bullet.Count);
		// With the pulse gauge empty, pressing its button leaves both bullets in flight.
		UICamera.press(globals.mission_UI.turbo_button_panel.turbo_pulse_button.gameObject);
		host.frames(2);
		Assert.Equal(2, c.bullet.Count);

		// The button is released before the gauge is filled, so the next press counts as a new
		// press on a full gauge.
		UICamera.release(globals.mission_UI.turbo_button_panel.turbo_pulse_button.gameObject);
		globals.turbo_fill[(int)turbo_move_enum.pulse] = 1f;
		host.frame();
		UICamera.press(globals.mission_UI.turbo_button_panel.turbo_pulse_button.gameObject);
		host.frames(2);
		Assert.Empty(c.bullet);
		// Clearing the bullets spends the gauge, which ends up below 0.1.
		Assert.True(globals.turbo_fill[(int)turbo_move_enum.pulse] < 0.1f);
		no_errors();
	}

	[Fact]
	public void a_node_max_cannot_reach_is_not_offered_and_hp_zero_is_defeat()
	{
		combat_maingame_behavior c = running(scenes.enemy_prefab("brute", 5, null).gameObject);
		// Node 0 now lists only node 1 as reachable, so node 1's reticule is shown and node 2's
		// stays hidden.
		c.node[0].reachable_nodes.Add(c.node[1]);
		host.frames(2);
		Assert.False(c.node[2].reticule.gameObject.active);
		Assert.True(c.node[1].reticule.gameObject.active);
		// A press on the hidden reticule of the unreachable node does not start a move.
		UICamera.press(c.node[2].reticule.button.gameObject);
		host.frame();
		Assert.False(c.max.moving);

		// Finishing the tutorial's results step and setting scene 1 lets defeat open the continue
		// panel, which the continue tests use the same way.
		globals.set_tutorial_step_finished(tutorial_step_enum.results);
		globals.current_mission.current_scene = 1;
		// With hp at 1, a single hit of 1 sends Max into dying, and 1.5 seconds later the continue
		// panel is showing.
		globals.max_current_hp = 1;
		c.max.get_hurt(1);
		Assert.Equal(max_combat_state_enum.dying, c.max.state);
		host.seconds(1.5f);
		Assert.True(globals.mission_UI.continue_panel.active);
		no_errors();
	}

	[Fact]
	public void the_sections_starting_dialogue_shows_once_before_play_starts()
	{
		combat_maingame_behavior c = scenes.combat_section(3, scenes.enemy_prefab("brute", 5, null).gameObject);
		starting_dialogue_behavior start = c.gameObject.AddComponent<starting_dialogue_behavior>();
		// An empty sfx is given so the line only has text to show.
		start.dialogue = new dialogue_entry_class[] { new dialogue_entry_class { text = "welcome", sfx = "" } };
		// The panel is hidden first, so its showing state can only come from the starting dialogue
		// component.
		globals.mission_UI.dialogue_panel.gameObject.SetActiveRecursively(false);
		host.frames_until(() => globals.mission_UI.dialogue_panel.showing, 200);
		Assert.True(start.done);
		Assert.Equal("dialogue welcome", globals.mission_UI.dialogue_panel.message.text);
		// Ten frames after the dialogue appears, play has still not started, because the open
		// dialogue holds the section back.
		host.frames(10);
		Assert.False(c.running);
		// A tap on the darkener closes the only line, and play starts after that.
		scenes.click(globals.mission_UI.darkener);
		host.frames_until(() => c.running, 200);
		Assert.True(c.running);
		Assert.False(globals.mission_UI.dialogue_panel.showing);
		no_errors();
	}
}
