/*
 * Exercises combat pickups, touchable consumables, hazards and an earth boss, each in a running
 * combat section. A shared helper builds a four-node section, sets Max to 2 hp and waits until
 * combat runs; pickup prefabs come from scenes.build with their type and value set. One test
 * collects a health pickup, lets money expire, taps one of two shields and lets the other time
 * out, then puts a hazard under Max. The other places a boss between two pillars and checks when
 * the boss keeps its action.
 */
using UnityEngine;
using Xunit;

public class pickup_test : engine_test
{
	static combat_maingame_behavior running(params GameObject[] spawn)
	{
		combat_maingame_behavior c = scenes.combat_section(4, spawn);
		// Starting at 2 hp lets the health pickup's value of 2 show as a rise to 4.
		globals.max_current_hp = 2;
		host.frames_until(() => c.running && c.UI_mode == combat_UI_mode_enum.normal, 300);
		return c;
	}

	static GameObject pickup_prefab(pickup_type_enum type, int value)
	{
		return host.prefab(() => {
			pickup_behavior p = scenes.build<pickup_behavior>(type.ToString());
			p.type = type;
			p.pickup_value = value;
			p.model.AddComponent<TweenScale>();
			return p.gameObject;
		});
	}

	[Fact]
	public void pickups_are_collected_or_expire_and_a_hazard_hurts_max_in_its_window()
	{
		combat_maingame_behavior c = running(scenes.enemy_prefab("brute", 50, null).gameObject, pickup_prefab(pickup_type_enum.health, 2), pickup_prefab(pickup_type_enum.money, 30));
		host.frames_until(() => c.pickup.Count == 2, 300);
		// The test takes pickup 0 as the health pickup and pickup 1 as the money pickup, the order
		// in which they sit in the spawn list.
		pickup_behavior health = c.pickup[0], money = c.pickup[1];
		int currency = globals.currency;

		// Pressing the reticule button of the health pickup's node collects that pickup.
		UICamera.press(c.node[health.node].reticule.button.gameObject);
		host.seconds(1);
		Assert.Equal(4, globals.max_current_hp);
		Assert.False(health.model.active);
		// Waiting past the disappear time plus a margin lets the money pickup vanish untouched, so
		// currency is unchanged.
		host.seconds(globals.COMBAT_PICKUP_DISAPPEAR_TIME + 1.5f);
		Assert.False(money.model.active);
		Assert.Equal(currency, globals.currency);

		// a touchable consumable joins the combat, is tapped and flies to the HUD; another expires
		int shields = globals.store_item[store_item_type_enum.consumable_shield].level;
		touchable_pickup_behavior prefab = host.prefab(() => scenes.build<touchable_pickup_behavior>("shield").gameObject).GetComponent<touchable_pickup_behavior>();
		prefab.type = pickup_type_enum.shield;
		touchable_pickup_behavior tapped = (touchable_pickup_behavior)Object.Instantiate(prefab);
		touchable_pickup_behavior left = (touchable_pickup_behavior)Object.Instantiate(prefab);
		host.frame();
		Assert.Equal(2, c.touchables.Count);
		scenes.click(tapped);
		host.frame();
		Assert.Equal(shields + 1, globals.store_item[store_item_type_enum.consumable_shield].level);
		Assert.True(globals.mission_UI.flying_shield_consumable.gameObject.active);
		// After the prefab's lifetime the untapped instance is destroyed, so it tests false. The
		// shield count stays at one more than before.
		host.seconds(prefab.lifetime);
		Assert.Empty(c.touchables);
		Assert.False(left);
		Assert.Equal(shields + 1, globals.store_item[store_item_type_enum.consumable_shield].level);

		// a hazard on Max's node, with no damaged model, hurts him once per harmful window
		combat_hazard_behavior hazard = null;
		// The hazard sits on Max's current node at distance 0, with a one-second attack clip and
		// no damaged node model.
		host.load(() => {
			hazard = scenes.build<combat_hazard_behavior>("hazard", c.arena.transform, scenes.shared);
			hazard.node = c.node[c.max.current_node];
			hazard.distance = 0;
			hazard.damaged_node_model = null;
			hazard.model.animation.add_clip("attack", 1f);
		});
		host.frame();
		// One frame after loading, the hazard's attack clip is on animation layer 2.
		Assert.Equal(2, hazard.model.animation["attack"].layer);
		int hp = globals.max_current_hp;
		// Marking the hazard harmful and running three frames costs exactly one hp.
		hazard.model.SendMessage("set_harmful", 1);
		host.frames(3);
		Assert.Equal(hp - 1, globals.max_current_hp);
		no_errors();
	}

	[Fact]
	public void the_earth_boss_acts_on_its_bridges_only_once_one_has_fallen()
	{
		combat_maingame_behavior c = scenes.combat_section(4);
		enemy_behavior pillar = scenes.enemy_prefab("pillar", 5, null);
		pillar.special_attributes = new enemy_special_attribute_enum[] { enemy_special_attribute_enum.leave_corpse };
		enemy_behavior boss = scenes.enemy_prefab("boss", 20, null);
		host.prefab(() => {
			earth_elementor_behavior earth = scenes.build<earth_elementor_behavior>("earth", boss.transform);
			earth.left_node = c.node[1];
			earth.right_node = c.node[3];
			foreach (combat_bridge_behavior b in new combat_bridge_behavior[] { earth.left_bridge, earth.right_bridge })
			{
				b.hidden_anim = "hidden";
				b.fall_anim = "fall";
				// Hidden loops, so each bridge stays hidden until fall is played on it.
				scenes.clips(b.model.animation, 0.3f, "hidden", "fall");
				b.model.animation["hidden"].wrapMode = WrapMode.Loop;
			}
			return boss.gameObject;
		});
		// Both side nodes get the pillar that carries leave_corpse. The middle node gets the boss
		// whose earth elementor points at nodes 1 and 3.
		c.node[1].prespawn = c.node[3].prespawn = pillar.gameObject;
		c.node[2].prespawn = boss.gameObject;
		host.frames_until(() => c.running, 300);
		enemy_behavior e = c.enemy_on_node(2);
		earth_elementor_behavior elementor = e.GetComponentInChildren<earth_elementor_behavior>();
		elementor.left_bridge.model.animation.Play("hidden");
		elementor.right_bridge.model.animation.Play("hidden");
		host.frame();
		Assert.Null(c.enemy_on_node(1));

		// both bridges still hidden: the boss keeps its action
		e.set_current_action_by_name("attack");
		elementor.SendMessage("check_bridges");
		Assert.Equal("attack", e.current_action.name);
		// one fallen: the boss, away from Max, goes back to its default action
		elementor.left_bridge.fall();
		elementor.SendMessage("check_bridges");
		Assert.Equal("default", e.current_action.name);
		no_errors();
	}
}
