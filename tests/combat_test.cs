using UnityEngine;
using Xunit;

public class combat_test : engine_test
{
	static combat_maingame_behavior start_combat(int nodes, params GameObject[] spawn)
	{
		scenes.boot();
		globals.set_current_mission(0);
		scenes.mission_UI();
		combat_maingame_behavior c = scenes.combat(nodes, spawn);
		host.frames_until(() => c.running, 200);
		return c;
	}

	[Fact]
	public void job_7_max_moves_to_a_tapped_node_beats_the_enemy_there_and_the_section_is_won()
	{
		bullet_behavior bullet = scenes.bullet_prefab(0.5f, 1);
		enemy_behavior grunt = scenes.enemy_prefab("grunt", 2, bullet);
		combat_maingame_behavior c = start_combat(3, grunt.gameObject);
		no_errors();
		Assert.True(c.running);
		host.frames_until(() => c.enemy.Count > 0, 100);
		enemy_behavior e = c.enemy[0];
		Assert.NotEqual(0, e.node);
		int hp = globals.max_current_hp;

		host.frames_until(() => c.node[e.node].reticule.gameObject.active, 100);
		UICamera.press(c.node[e.node].reticule.button.gameObject);
		host.frame();
		Assert.True(c.max.moving);
		host.frames_until(() => e.state == enemy_state_enum.dying, 200);
		Assert.Equal(e.node, c.max.current_node);
		Assert.True(globals.mission_score >= 2 * globals.POINTS_PER_PUNCH + 100);
		e.model.SendMessage("die");
		host.frames_until(() => Application.additive_loaded.Contains("ms m1 rush"), 300);
		Assert.Contains("ms m1 rush", Application.additive_loaded);
		Assert.Equal(hp, globals.max_current_hp);
		no_errors();
	}
}
