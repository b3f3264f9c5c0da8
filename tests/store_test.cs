using UnityEngine;
using Xunit;

public class store_test : engine_test
{
	static main_menu_behavior menu_with_store(int currency)
	{
		PlayerPrefs.SetInt("currency", currency);
		scenes.boot();
		globals.set_tutorial_step_finished(tutorial_step_enum.results);
		main_menu_behavior m = null;
		host.load(() => {
			m = scenes.main_menu();
			main_store_panel_behavior store = m.store_panel.main_store_panel;
			for (int i = 0; i < 12; i++)
				store.item_icon.Add(scenes.build<store_item_behavior>("item " + i, store.transform));
			store.tutorial_arrow = new store_tutorial_arrow_behavior[2];
			for (int i = 0; i < 2; i++)
				store.tutorial_arrow[i] = scenes.build<store_tutorial_arrow_behavior>("arrow " + i, store.transform);
			store.tutorial_arrow[0].button = store.item_icon[(int)store_item_type_enum.max_health].GetComponent<button_behavior>();
			store.tutorial_arrow[1].button = store.buy_button;
		});
		host.frames(2);
		scenes.click(m.store_button);
		host.seconds(6);
		return m;
	}

	static void tap(Component c)
	{
		UICamera.press(c.gameObject);
		host.frame();
		UICamera.release(c.gameObject);
		host.frame();
	}

	[Fact]
	public void job_16_the_tutorial_leads_to_the_first_purchase_which_spends_raises_and_saves()
	{
		main_menu_behavior m = menu_with_store(1500);
		main_store_panel_behavior store = m.store_panel.main_store_panel;
		Assert.Equal(store_panel_state_enum.main, m.store_panel.state);
		Assert.True(store.tutorial_arrow[0].gameObject.active);

		tap(store.buy_button);
		Assert.Equal(1500, globals.currency);
		tap(store.item_icon[(int)store_item_type_enum.max_health]);
		Assert.Equal("100", store.item_price.text);
		Assert.True(store.tutorial_arrow[1].gameObject.active);
		tap(store.buy_button);
		Assert.Equal(1400, globals.currency);
		Assert.Equal(1, globals.store_item[store_item_type_enum.max_health].level);
		Assert.Equal(1, PlayerPrefs.GetInt("store item max_health"));
		Assert.Equal(1400, PlayerPrefs.GetInt("currency"));
		Assert.True(globals.tutorial_step_finished(tutorial_step_enum.purchase));
		no_errors();
	}

	[Fact]
	public void too_little_currency_buys_nothing_and_the_top_level_shows_max()
	{
		globals.set_tutorial_step_finished(tutorial_step_enum.purchase);
		PlayerPrefs.SetInt("store item defense", 9);
		main_menu_behavior m = menu_with_store(3000);
		main_store_panel_behavior store = m.store_panel.main_store_panel;
		tap(store.item_icon[(int)store_item_type_enum.defense]);
		Assert.Equal("3100", store.item_price.text);
		tap(store.buy_button);
		Assert.Equal(3000, globals.currency);
		Assert.Equal(9, globals.store_item[store_item_type_enum.defense].level);

		globals.change_currency(100);
		host.frame();
		tap(store.item_icon[(int)store_item_type_enum.defense]);
		tap(store.buy_button);
		Assert.Equal(0, globals.currency);
		Assert.Equal("MAX", store.item_price.text);
		Assert.Equal("[dd8c00]MAX[-]", store.item_icon[(int)store_item_type_enum.defense].number.text);
		tap(store.buy_button);
		Assert.Equal(10, globals.store_item[store_item_type_enum.defense].level);
		Assert.False(globals.can_afford_something);
		no_errors();
	}
}
