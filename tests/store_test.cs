/*
 * Opens the main menu store with a seeded currency balance and checks the purchase tutorial
 * arrows, item prices, spending, level caps and saving, then the real-money pack flow through the
 * GoogleIAB class. The store and tap helpers serve the first two tests, while the in-app test
 * opens the store by itself.
 */
using UnityEngine;
using Xunit;

public class store_test : engine_test
{
	/// <summary>
	/// Currency is written to PlayerPrefs before boot so boot loads it, and the two arrows are
	/// wired to the max_health icon and the buy button before the store is opened.
	/// </summary>
	static main_menu_behavior menu_with_store(int currency)
	{
		PlayerPrefs.SetInt("currency", currency);
		scenes.boot();
		globals.set_tutorial_step_finished(tutorial_step_enum.results);
		main_menu_behavior m = null;
		host.load(() => {
			m = scenes.main_menu();
			main_store_panel_behavior store = m.store_panel.main_store_panel;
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

	/// <summary>
	/// Press and release are a frame apart, so a button that acts on release sees a full press.
	/// </summary>
	static void tap(Component c)
	{
		UICamera.press(c.gameObject);
		host.frame();
		UICamera.release(c.gameObject);
		host.frame();
	}

	[Fact]
	public void the_tutorial_leads_to_the_first_purchase_which_spends_raises_and_saves()
	{
		main_menu_behavior m = menu_with_store(1500);
		main_store_panel_behavior store = m.store_panel.main_store_panel;
		Assert.Equal(store_panel_state_enum.main, m.store_panel.state);
		Assert.True(store.tutorial_arrow[0].gameObject.active);

		// Buying before an item is selected spends nothing.
		tap(store.buy_button);
		Assert.Equal(1500, globals.currency);
		tap(store.item_icon[(int)store_item_type_enum.max_health]);
		Assert.Equal("100", store.item_price.text);
		Assert.True(store.tutorial_arrow[1].gameObject.active);
		// Level 1 of max_health costs 100, so 1500 - 100 = 1400 is left, and the level, the
		// balance and the finished purchase step are all saved.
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
		// Defense at level 9 costs 3100, 100 more than the balance of 3000, so the buy is refused.
		Assert.Equal("3100", store.item_price.text);
		tap(store.buy_button);
		Assert.Equal(3000, globals.currency);
		Assert.Equal(9, globals.store_item[store_item_type_enum.defense].level);

		// The extra 100 makes the balance exactly 3100; buying reaches level 10, where price and
		// icon show MAX and a further buy keeps the level at 10.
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

public class iap_test : engine_test
{
	[Fact]
	public void a_currency_pack_is_only_added_when_the_store_was_paid()
	{
		globals.platform = platform_enum.android_play;
		// Only the medium pack gets a price; without pay_next_purchase the first click fails, so
		// only the paid pack is consumed and adds 100000.
		GoogleIAB.prices["com.game.currency.m"] = "$4.99";
		scenes.boot();
		globals.set_tutorial_step_finished(tutorial_step_enum.results);
		globals.set_tutorial_step_finished(tutorial_step_enum.purchase);
		main_menu_behavior m = scenes.main_menu();
		host.frames(2);
		scenes.click(m.store_button);
		host.seconds(6);
		scenes.click(m.store_panel.main_store_panel.premium_button);
		host.frames(2);
		Assert.Equal(store_panel_state_enum.iap, m.store_panel.state);
		iap_item_behavior[] item = m.store_panel.iap_panel.GetComponentsInChildren<iap_item_behavior>();
		Assert.Equal(3, item.Length);
		Assert.Equal("$4.99", item[1].price_label.text);
		int currency = globals.currency;

		scenes.click(item[0].button);
		host.frames(2);
		Assert.Equal("purchase failed", m.store_panel.iap_panel.purchase_result_label.text);
		Assert.Equal(currency, globals.currency);
		Assert.Empty(GoogleIAB.consumed);

		GoogleIAB.pay_next_purchase();
		scenes.click(item[1].button);
		host.frames(2);
		Assert.Equal("purchase success", m.store_panel.iap_panel.purchase_result_label.text);
		Assert.Equal(currency + 100000, globals.currency);
		Assert.Equal(new[] { "com.game.currency.s", "com.game.currency.m" }, GoogleIAB.purchases_asked);
		Assert.Equal(new[] { "com.game.currency.m" }, GoogleIAB.consumed);
		Assert.Equal(currency + 100000, PlayerPrefs.GetInt("currency"));

		// back goes to the store's main page first
		scenes.click(m.back_button);
		host.frame();
		Assert.Equal(store_panel_state_enum.main, m.store_panel.state);
		no_errors();
	}
}
