using UnityEngine;
using Xunit;

public class pickup_test : engine_test
{
	static combat_maingame_behavior running(params GameObject[] spawn)
	{
		combat_maingame_behavior c = scenes.combat_section(4, spawn);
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
	public void job_10_pickups_are_collected_or_expire_and_a_hazard_hurts_max_in_its_window()
	{
		combat_maingame_behavior c = running(scenes.enemy_prefab("brute", 50, null).gameObject, pickup_prefab(pickup_type_enum.health, 2), pickup_prefab(pickup_type_enum.money, 30));
		host.frames_until(() => c.pickup.Count == 2, 300);
		pickup_behavior health = c.pickup[0], money = c.pickup[1];
		int currency = globals.currency;

		UICamera.press(c.node[health.node].reticule.button.gameObject);
		host.seconds(1);
		Assert.Equal(4, globals.max_current_hp);
		Assert.False(health.model.active);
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
		host.seconds(prefab.lifetime);
		Assert.Empty(c.touchables);
		Assert.False(left);
		Assert.Equal(shields + 1, globals.store_item[store_item_type_enum.consumable_shield].level);

		// a hazard on Max's node hurts him once per harmful window
		combat_hazard_behavior hazard = null;
		host.load(() => {
			hazard = scenes.build<combat_hazard_behavior>("hazard", c.arena.transform, scenes.shared);
			hazard.node = c.node[c.max.current_node];
			hazard.distance = 0;
			hazard.model.animation.add_clip("attack", 1f);
		});
		host.frame();
		int hp = globals.max_current_hp;
		hazard.model.SendMessage("set_harmful", 1);
		host.frames(3);
		Assert.Equal(hp - 1, globals.max_current_hp);
		no_errors();
	}
}
