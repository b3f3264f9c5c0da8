using UnityEngine;
using Xunit;

public class rush_test : engine_test
{
	static rush_path_behavior coin_piece()
	{
		return scenes.piece("coins", 3, p => {
			rush_coin_path_behavior path = scenes.child("coin path", p.transform).AddComponent<rush_coin_path_behavior>();
			rush_coin_path_template t = scenes.child("template", path.transform).AddComponent<rush_coin_path_template>();
			t.pickupLocations.AddRange(new Vector3[] { new Vector3(0, 0, 5), new Vector3(0, 0, 10), new Vector3(0, 0, 15) });
			path.templates = new rush_coin_path_template[] { t };
		});
	}

	static rush_path_behavior hazard_piece(params rush_hazard_position_enum[] danger)
	{
		return scenes.piece("hazard", 3, p => {
			rush_hazard_behavior h = scenes.build<rush_hazard_behavior>("hazard", p.transform);
			h.danger_node = p.node[1];
			h.danger_position = new bool[9];
			foreach (rush_hazard_position_enum d in danger)
				h.danger_position[(int)d] = true;
			h.impact_sfx_set = "";
		});
	}

	static rush_maingame_behavior running(int pieces, params rush_path_behavior[] intro)
	{
		scenes.boot();
		globals.set_current_mission(0);
		globals.current_mission.current_scene = 0;
		globals.set_tutorial_step_finished(tutorial_step_enum.health);
		scenes.mission_UI();
		rush_maingame_behavior r = scenes.rush(pieces, intro);
		globals.max_current_hp = globals.max_maximum_hp;
		host.frames_until(() => r.max.state == max_rush_state_enum.running, 100);
		return r;
	}

	static void run_to(rush_maingame_behavior r, float z)
	{
		host.frames_until(() => r.dolly.position.z >= z, 600);
	}

	[Fact]
	public void job_11_the_rush_chains_pieces_collects_coins_takes_hits_and_loads_the_next_scene()
	{
		rush_path_behavior blocked = scenes.piece("blocked", 3, p => p.node[1].track_blocked = new bool[] { true, false, false });
		rush_maingame_behavior r = running(4, coin_piece(), hazard_piece(rush_hazard_position_enum.run_center), blocked);
		r.safe_piece.node[0].track_blocked = new bool[] { false, true, false };
		int currency = globals.currency;
		Assert.Equal(1f, r.max.speed);

		run_to(r, 41);
		Assert.Equal(currency + 1 + 1 + 5, globals.currency);
		Assert.True(globals.mission_score > 0);
		run_to(r, 51);
		Assert.Equal(globals.max_maximum_hp - 2, globals.max_current_hp);

		scenes.swipe(new Vector2(-200, 0));
		Assert.Equal(-1, r.track);
		host.frames_until(() => globals.max_current_hp < globals.max_maximum_hp - 2, 200);
		Assert.Equal(globals.max_maximum_hp - 3, globals.max_current_hp);
		Assert.True(r.dolly.position.z < 61);
		scenes.swipe(new Vector2(200, 0));
		Assert.Equal(-1, r.track);

		host.frames_until(() => Application.additive_loaded.Contains("ms m1 rush"), 600);
		Assert.Contains("ms m1 rush", Application.additive_loaded);
		Assert.Equal(0f, r.max.speed);
		Assert.Equal(max_rush_state_enum.transforming, r.max.state);
		no_errors();
	}
}
