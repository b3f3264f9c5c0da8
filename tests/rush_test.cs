/*
 * Tests the rush runner in three ways: a section chaining intro pieces toward the next scene, a
 * flight section that turns Max into his flying model and back, and the rules for lanes, jumps,
 * slides, hazards, walls and shields. Pieces are prefabs from scenes.piece, and hazards flag their
 * dangerous positions by rush_hazard_position_enum. Progress is measured from the dolly's z while
 * frames run.
 */
using UnityEngine;
using Xunit;

public class rush_test : engine_test
{
	static rush_path_behavior hazard_piece(params rush_hazard_position_enum[] danger)
	{
		return scenes.piece("hazard", 3, p => {
			rush_hazard_behavior h = scenes.build<rush_hazard_behavior>("hazard", p.transform);
			h.danger_node = p.node[1];
			// Nine flags indexed by the position enum; only the positions passed in are set.
			h.danger_position = new bool[9];
			foreach (rush_hazard_position_enum d in danger)
				h.danger_position[(int)d] = true;
			h.impact_sfx_set = "";
		});
	}

	static void run_to(rush_maingame_behavior r, float z)
	{
		// Waits up to 600 frames for the dolly to reach z.
		host.frames_until(() => r.dolly.position.z >= z, 600);
	}

	[Fact]
	public void the_rush_chains_pieces_collects_coins_takes_hits_and_loads_the_next_scene()
	{
		rush_path_behavior blocked = scenes.piece("blocked", 3, p => p.node[1].track_blocked = new bool[] { true, false, false });
		// The intro pieces run first, in the order given: coins, a hazard in the centre running
		// position, then a piece with a lane blocked at node 1.
		rush_maingame_behavior r = scenes.rush_section(4, scenes.coin_piece(5, 10, 15), hazard_piece(rush_hazard_position_enum.run_center), blocked);
		r.safe_piece.node[0].track_blocked = new bool[] { false, true, false };
		int currency = globals.currency;
		Assert.Equal(1f, r.max.speed);

		run_to(r, 41);
		// The total matches two money pickups of 1 and one bonus coin of 5, the values scenes.rush
		// sets on those prefabs.
		Assert.Equal(currency + 1 + 1 + 5, globals.currency);
		Assert.True(globals.mission_score > 0);
		run_to(r, 51);
		// Running into the centre hazard cost 2 hp.
		Assert.Equal(globals.max_maximum_hp - 2, globals.max_current_hp);

		// A left swipe moves Max to track -1. A further hit there costs one more hp before z
		// reaches 61.
		scenes.swipe(new Vector2(-200, 0));
		Assert.Equal(-1, r.track);
		host.frames_until(() => globals.max_current_hp < globals.max_maximum_hp - 2, 200);
		Assert.Equal(globals.max_maximum_hp - 3, globals.max_current_hp);
		Assert.True(r.dolly.position.z < 61);
		// Swiping right from track -1 leaves Max on track -1.
		scenes.swipe(new Vector2(200, 0));
		Assert.Equal(-1, r.track);

		// Once the pieces run out, "ms m1 rush" is loaded additively and Max stops and starts
		// transforming.
		host.frames_until(() => Application.additive_loaded.Contains("ms m1 rush"), 600);
		Assert.Contains("ms m1 rush", Application.additive_loaded);
		Assert.Equal(0f, r.max.speed);
		Assert.Equal(max_rush_state_enum.transforming, r.max.state);
		no_errors();
	}
}

public class flight_test : engine_test
{
	[Fact]
	public void the_flight_pickup_transforms_max_who_flies_collects_coins_and_lands()
	{
		scenes.boot();
		globals.set_current_mission(0);
		globals.set_tutorial_step_finished(tutorial_step_enum.health);
		scenes.mission_UI();
		rush_maingame_behavior r = scenes.rush(6);
		flight_section_behavior f = null;
		// The built flight section is destroyed, and a new one is added to the rush object and
		// wired by hand. The pickup appears at progress 0.3. The flying piece has two coin
		// templates, with lane 1's first coin at x -2. The coin prefabs pay 2 and 10.
		host.load(() => {
			f = scenes.build<flight_section_behavior>("flight", null, scenes.shared);
			Object.DestroyImmediate(f.gameObject);
			f = r.gameObject.AddComponent<flight_section_behavior>();
			f.pickup_appear_progress = 0.3f;
			f.flight_pickup_piece = scenes.piece("flight pickup", 3, p => {
				pickup_behavior pickup = scenes.build<pickup_behavior>("flight pickup", p.node[1].transform);
				pickup.type = pickup_type_enum.flight;
			});
			f.flying_piece = scenes.piece("flying", 3, p => {
				rush_coin_path_behavior path = scenes.child("coin path", p.transform).AddComponent<rush_coin_path_behavior>();
				path.templates = new rush_coin_path_template[2];
				for (int lane = 0; lane < 2; lane++)
				{
					path.templates[lane] = scenes.child("template " + lane, path.transform).AddComponent<rush_coin_path_template>();
					path.templates[lane].pickupLocations.AddRange(new Vector3[] { new Vector3(-lane * 2, 0, 5), new Vector3(0, 0, 10), new Vector3(0, 0, 15) });
				}
			});
			f.landing_piece = scenes.piece("landing", 3);
			f.coin_pickup_prefab = host.prefab(() => scenes.build<pickup_behavior>("double coin").gameObject).GetComponent<pickup_behavior>();
			f.coin_pickup_prefab.type = pickup_type_enum.double_coin;
			f.coin_pickup_prefab.pickup_value = 2;
			f.bonus_coin_pickup_prefab = host.prefab(() => scenes.build<pickup_behavior>("double bonus").gameObject).GetComponent<pickup_behavior>();
			f.bonus_coin_pickup_prefab.type = pickup_type_enum.double_bonus_coin;
			f.bonus_coin_pickup_prefab.pickup_value = 10;
			f.ultralink = null;
		});
		globals.max_current_hp = globals.max_maximum_hp;
		max_speed_model_behavior speed_model = r.max.GetComponentInChildren<max_speed_model_behavior>();

		// Max stays in the transforming state until his speed model receives
		// set_transform_complete; he is still transforming five frames later.
		host.frames_until(() => r.max.state == max_rush_state_enum.transforming, 600);
		Assert.True(f.flight_pickup_appeared);
		host.frames(5);
		Assert.Equal(max_rush_state_enum.transforming, r.max.state);
		speed_model.SendMessage("set_transform_complete");
		host.frames(2);
		Assert.True(r.flight_mode);
		Assert.Equal(max_rush_mode_enum.flight, r.max.mode);
		Assert.True(r.max.flight_model.active);
		Assert.False(speed_model.active);
		// The speed model shares Max's sfx jukebox.
		Assert.Same(r.max.sfx_jukebox, speed_model.sfx_jukebox);
		int currency = globals.currency;

		// Flight ends within 900 frames, having paid coins. Landing is another transform, which
		// the flight model must complete before Max runs again.
		host.frames_until(() => !r.flight_mode, 900);
		Assert.True(globals.currency > currency);
		Assert.Equal(max_rush_state_enum.transforming, r.max.state);
		r.max.flight_model.SendMessage("set_transform_complete");
		host.frames(2);
		Assert.Equal(max_rush_state_enum.running, r.max.state);
		Assert.True(speed_model.active);
		host.frames_until(() => Application.additive_loaded.Contains("ms m1 rush"), 600);
		Assert.Contains("ms m1 rush", Application.additive_loaded);
		no_errors();
	}
}

public class rush_rules_test : engine_test
{
	[Fact]
	public void a_jump_or_a_slide_passes_a_hazard_in_its_posture_and_running_into_it_hurts()
	{
		// Every node of the open piece gets an empty track_blocked, so no lane is flagged
		// anywhere.
		rush_path_behavior open = scenes.piece("open", 3, p => p.node.ForEach(n => n.track_blocked = new bool[0]));
		rush_maingame_behavior r = scenes.rush_section(20, open);
		rush_hazard_behavior h = null;
		host.load(() => {
			h = scenes.build<rush_hazard_behavior>("hazard", r.transform);
			h.danger_position = new bool[9];
			h.danger_position[(int)rush_hazard_position_enum.run_center] = true;
			h.danger_position[(int)rush_hazard_position_enum.slide_center] = true;
			// The hazard endangers the centre running and sliding positions and awards 25 points
			// when Max slides through it.
			h.slide_points = 25;
			h.impact_sfx_set = "";
		});
		host.frame();
		int hp = globals.max_current_hp;

		// a node with no lane flags never blocks a lane change
		host.frames_until(() => r.dolly.position.z > 21, 600);
		scenes.swipe(new Vector2(-200, 0));
		Assert.Equal(-1, r.track);
		scenes.swipe(new Vector2(200, 0));
		Assert.Equal(0, r.track);

		scenes.swipe(new Vector2(0, 200));
		Assert.Equal(max_rush_state_enum.jumping, r.max.state);
		host.frames(6);
		// Six frames after the upward swipe Max is above half his apex height. A slide during the
		// jump is ignored, and a trigger costs nothing.
		Assert.True(r.max.jump_height > r.max.jump_apex_height * 0.5f);
		r.max.slide();
		Assert.Equal(max_rush_state_enum.jumping, r.max.state);
		h.trigger();
		Assert.Equal(hp, globals.max_current_hp);
		host.seconds(1);
		Assert.Equal(0f, r.max.jump_height);
		Assert.Equal(max_rush_state_enum.running, r.max.state);

		int score = globals.mission_score;
		// Sliding through the trigger costs no hp and adds at least slide_points. With
		// slide_points at 0 it still costs nothing.
		scenes.swipe(new Vector2(0, -200));
		Assert.Equal(max_rush_state_enum.sliding, r.max.state);
		h.trigger();
		Assert.Equal(hp, globals.max_current_hp);
		Assert.True(globals.mission_score >= score + 25);
		h.slide_points = 0;
		h.trigger();
		Assert.Equal(hp, globals.max_current_hp);
		host.seconds(1);

		// Once Max is running again, the same trigger costs 2 hp and puts him in the hurt state.
		h.trigger();
		Assert.Equal(hp - 2, globals.max_current_hp);
		Assert.Equal(max_rush_state_enum.hurt, r.max.state);
		no_errors();
	}

	[Fact]
	public void a_shield_takes_a_wall_crash_and_without_hp_to_spare_the_crash_ends_the_run()
	{
		rush_path_behavior wall = scenes.piece("wall", 3, p => {
			p.node[0].track_blocked = new bool[] { false, true, false };
			// Node 0 blocks the centre lane and node 1 sits at x 5. A run that headed for node 1
			// would therefore move off x 0.
			p.node[1].transform.localPosition = new Vector3(5, 0, 10);
		});
		rush_maingame_behavior r = scenes.rush_section(20, wall, wall);
		globals.max_shielded = true;
		// The shield is used up by the crash, and hp stays full.
		host.frames_until(() => !globals.max_shielded, 300);
		Assert.Equal(globals.max_maximum_hp, globals.max_current_hp);
		Assert.Equal(max_rush_state_enum.running, r.max.state);
		// the run goes on along the safe piece, not toward the crashed piece's next node
		host.frames(10);
		Assert.Equal(0f, r.dolly.position.x);

		// Setting hp to SPLAT_DAMAGE leaves none to spare, so the next crash defeats Max. With the
		// results tutorial step finished and the mission on scene 1, the continue panel appears
		// 1.5 s after the defeat.
		globals.max_current_hp = globals.SPLAT_DAMAGE;
		globals.set_tutorial_step_finished(tutorial_step_enum.results);
		globals.current_mission.current_scene = 1;
		host.frames_until(() => r.max.state == max_rush_state_enum.defeat, 300);
		Assert.Equal(0f, r.max.speed);
		host.seconds(1.5f);
		Assert.True(globals.mission_UI.continue_panel.gameObject.active);
		no_errors();
	}
}
