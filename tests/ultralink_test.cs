/*
 * Collects an ultralink pickup during a mission and checks the saved flag, the toast and the vault
 * panel on the main menu, whose code label shows a pickup's own code until enough others are
 * collected and then the set code. A menu pickup wired to the panel updates the vault's model for
 * that entry.
 */
using UnityEngine;
using Xunit;

public class ultralink_test : engine_test
{
	/// <summary>
	/// Reloads the main menu level on each call, so the panel is built from the current saved
	/// state, and waits 8 seconds after opening it.
	/// </summary>
	static ultralink_panel_behavior vault()
	{
		Application.LoadLevel("ms main menu");
		host.frame();
		main_menu_behavior m = scenes.main_menu();
		host.frames(2);
		scenes.click(m.ultralink_button);
		host.seconds(8);
		return m.ultralink_panel;
	}

	static void select(ultralink_panel_behavior panel, int n)
	{
		UICamera.press(panel.ultralink[n].button.gameObject);
		host.frame();
		UICamera.release(panel.ultralink[n].button.gameObject);
		host.frame();
	}

	[Fact]
	public void a_collected_ultralink_is_saved_and_the_vault_shows_its_code_and_the_set_code()
	{
		scenes.boot();
		globals.set_current_mission(0);
		scenes.mission_UI();
		ultralink_behavior pickup = null;
		host.load(() => {
			pickup = scenes.build<ultralink_behavior>("ultralink", null, scenes.shared);
			pickup.number = 2;
			pickup.start_inactive = false;
		});
		host.frame();
		UICamera.press(pickup.button.gameObject);
		host.frame();
		Assert.True(globals.ultralink_collected(2));
		Assert.False(pickup.model.active);
		Assert.True(globals.new_ultralink_collected);
		Assert.True(globals.mission_UI.ultralink_toast.GetComponent<tweenpath_behavior>().playing);

		ultralink_panel_behavior panel = vault();
		// A collected entry shows its own code with partial instructions, while an uncollected one
		// shows a hint and an empty code.
		select(panel, 2);
		Assert.Equal("ultralink found 2", panel.info_label.text);
		Assert.Equal("ultralink code\n[00ffff]c2[-]", panel.code_label.text);
		Assert.Equal("ultralink partial", panel.instructions_label.text);
		select(panel, 4);
		Assert.Equal("ultralink hint 4", panel.info_label.text);
		Assert.Equal("", panel.code_label.text);

		// With 0 through 3 collected, the code label switches to the set code.
		foreach (int n in new[] { 0, 1, 3 })
			globals.set_ultralink_collected(n);
		panel = vault();
		select(panel, 2);
		Assert.Equal("ultralink code\n[00ffff]SET0[-]", panel.code_label.text);

		// a menu pickup whose model shows only after a few frames refreshes the vault once taken
		ultralink_behavior menu_pickup = null;
		host.load(() => {
			menu_pickup = scenes.build<ultralink_behavior>("menu ultralink");
			menu_pickup.number = 4;
			menu_pickup.start_inactive = false;
			menu_pickup.gameObject.AddComponent<mainmenu_ultralink_pickup_behavior>().panel = panel;
			menu_pickup.model.SetActiveRecursively(false);
		});
		// The model stays inactive for two frames before it is shown, and pressing the pickup
		// afterwards marks entry 4's model as showing in the panel.
		host.frames(2);
		menu_pickup.model.SetActiveRecursively(true);
		host.frame();
		UICamera.press(menu_pickup.button.gameObject);
		host.frames(2);
		Assert.True(panel.ultralink[4].model_showing);
		no_errors();
	}
}
