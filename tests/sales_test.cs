/*
 * Checks how the main menu applies sales data. Each sale is an XML element with an id, a
 * MM/dd/yyyy date, an item index and a quantity. Each visit reloads the menu with that data, and
 * the test checks item values, sale indicators and scheduled sale notifications over three visits.
 */
using System;
using UnityEngine;
using Xunit;

public class sales_test : engine_test
{
	static string sale(int id, DateTime day, int item, int quantity)
	{
		return "<sale><id>" + id + "</id><date>" + day.ToString("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture) + "</date><item>" + item + "</item><quantity>" + quantity + "</quantity></sale>";
	}

	static System.Collections.Generic.List<scheduled_notification> sale_notifications()
	{
		return EtceteraAndroid.notifications.FindAll(n => n.title == "sale notify title");
	}

	static main_menu_behavior visit(TextAsset sales)
	{
		Application.LoadLevel("ms main menu");
		host.frame();
		main_menu_behavior m = null;
		host.load(() => {
			m = scenes.main_menu();
			m.sales_data = sales;
		});
		host.frames(2);
		return m;
	}

	[Fact]
	public void todays_sale_is_set_on_every_visit_and_a_future_one_is_notified_once()
	{
		scenes.boot();
		globals.set_tutorial_step_finished(tutorial_step_enum.results);
		// Today's sale on item 1 applies, and the sale three days ahead is only notified. The sale
		// two days ago does not apply, so items 0 and 2 keep 10000 and 500000.
		TextAsset sales = new TextAsset("sales", "<sales>" + sale(1, DateTime.Today, 1, 150000) + sale(2, DateTime.Today.AddDays(3), 2, 600000)
			+ sale(3, DateTime.Today.AddDays(-2), 0, 20000) + "</sales>");

		main_menu_behavior m = visit(sales);
		Assert.Equal(150000, globals.iap_data[1].current_value);
		Assert.Equal("[ffff00]SPECIAL OFFER![-]", globals.iap_data[1].enticement);
		Assert.Equal(10000, globals.iap_data[0].current_value);
		Assert.Equal(500000, globals.iap_data[2].current_value);
		Assert.True(m.iap_sale_currency_indicator.active);
		Assert.True(m.iap_sale_indicator.active);
		// Three days in seconds: 3 × 24 × 60 × 60 = 259200.
		Assert.Equal(3 * 24 * 60 * 60, Assert.Single(sale_notifications()).delay);

		m = visit(sales);
		Assert.Equal(150000, globals.iap_data[1].current_value);
		Assert.True(m.iap_sale_currency_indicator.active);
		// A second visit does not schedule the future sale's notification again.
		Assert.Single(sale_notifications());

		// With only yesterday's sale, item 1 returns to 100000 and the sale indicator goes off.
		m = visit(new TextAsset("sales", "<sales>" + sale(4, DateTime.Today.AddDays(-1), 1, 150000) + "</sales>"));
		Assert.Equal(100000, globals.iap_data[1].current_value);
		Assert.False(m.iap_sale_currency_indicator.active);
		no_errors();
	}
}
