/*
 * Drives the main menu, where buttons and keys move the camera between named positions along
 * paths, and back or Escape returns one step at a time. menu_rules_test checks that the blast
 * doors open once the tutorial's results step is finished and an ultralink is collected. It also
 * checks that the trip home from a side view follows the vault path's bend. test_buttons_test
 * loads "ms main menu" before each use and finds test buttons by their label text. It then checks
 * what each button does, and checks the quit panel.
 */
using UnityEngine;
using Xunit;

public class menu_test : engine_test
{
	[Fact]
	public void the_menu_buttons_move_the_camera_along_the_paths_and_back_returns_home()
	{
		scenes.boot();
		main_menu_behavior m = scenes.main_menu();
		// The mute buttons are hidden first, so they must show up again within two frames of the
		// menu starting.
		m.mute_buttons.gameObject.SetActiveRecursively(false);
		host.frames(2);
		no_errors();
		Assert.True(m.mute_buttons.gameObject.active);
		Assert.Equal(main_menu_camera_pos_enum.home, m.current_camera_pos);

		scenes.click(m.mission_button);
		host.frame();
		Assert.Equal(main_menu_camera_pos_enum.mission, m.current_camera_pos);
		Assert.Equal("mission select name", m.title_label.text);
		// The trip to the mission view is still under way after 2.5 seconds and has ended by 5.5,
		// with the camera at (0, 0, 20).
		Assert.True(m.camera_moving());
		host.seconds(2.5f);
		Assert.True(m.camera_moving());
		host.seconds(3);
		Assert.False(m.camera_moving());
		Assert.Equal(new Vector3(0, 0, 20), m.main_camera.transform.position);

		scenes.click(m.back_button);
		host.seconds(5);
		Assert.Equal(main_menu_camera_pos_enum.home, m.current_camera_pos);
		Assert.Equal(Vector3.zero, m.main_camera.transform.position);
		no_errors();
	}
}

public class menu_rules_test : engine_test
{
	[Fact]
	public void doors_stay_locked_until_their_conditions_hold_and_back_returns_in_layers()
	{
		scenes.boot();
		main_menu_behavior m = scenes.main_menu();
		host.frames(2);
		// Before any progress, both blast doors are closed, the store button is hidden and the new
		// mission indicator is on.
		Assert.True(m.store_blast_door.active);
		Assert.False(m.store_button.active);
		Assert.True(m.ultralink_blast_door.active);
		Assert.True(m.new_mission_indicator.active);

		// Finishing the results step and collecting ultralink 0 opens both doors by the next
		// frame.
		globals.set_tutorial_step_finished(tutorial_step_enum.results);
		globals.set_ultralink_collected(0);
		host.frame();
		Assert.False(m.store_blast_door.active);
		Assert.False(m.ultralink_blast_door.active);

		// Key 3 goes to the ultralink M view.
		Input.press_key(KeyCode.Alpha3);
		host.frame();
		Assert.Equal(main_menu_camera_pos_enum.ultralink_M, m.current_camera_pos);
		Assert.Equal("ultralink name", m.title_label.text);
		// Eight seconds lets the camera finish its trip before the right button is clicked.
		host.seconds(8);
		scenes.click(m.ultralink_panel.right_button);
		host.frame();
		Assert.Equal(main_menu_camera_pos_enum.ultralink_R, m.current_camera_pos);
		host.seconds(4);
		// Each Escape goes back one layer: first from R to M, then from M to home.
		Input.press_key(KeyCode.Escape);
		host.frame();
		Assert.Equal(main_menu_camera_pos_enum.ultralink_M, m.current_camera_pos);
		host.seconds(4);
		Input.press_key(KeyCode.Escape);
		host.frame();
		Assert.Equal(main_menu_camera_pos_enum.home, m.current_camera_pos);
		// the trip home from a side view still takes the vault path's bend
		float nearest = float.MaxValue;
		// Over 300 frames the camera must pass within 0.01 of (-10, 0, 0) and come to rest at the
		// origin.
		for (int i = 0; i < 300; i++)
		{
			host.frame();
			nearest = System.Math.Min(nearest, Vector3.Distance(m.main_camera.transform.position, new Vector3(-10, 0, 0)));
		}
		Assert.True(nearest < 0.01f);
		Assert.Equal(Vector3.zero, m.main_camera.transform.position);
		no_errors();
	}
}

public class test_buttons_test : engine_test
{
	static main_menu_behavior menu()
	{
		// The menu scene is loaded first, so each check starts from a fresh menu and a later load
		// can be counted.
		Application.LoadLevel("ms main menu");
		host.frame();
		main_menu_behavior m = scenes.main_menu();
		host.frames(2);
		return m;
	}

	static button_behavior test_button(main_menu_behavior m, string label)
	{
		// Inactive buttons are included in the search, and a button is found by its exact label
		// text, line break included.
		return System.Array.Find(m.test_buttons.GetComponentsInChildren<button_behavior>(true), b => b.label.text == label);
	}

	[Fact]
	public void yes_quits_and_each_test_button_does_what_its_name_says()
	{
		scenes.boot();
		globals.using_test_buttons = true;
		main_menu_behavior m = menu();

		scenes.click(test_button(m, "TEST\nSALE"));
		host.frame();
		// The sale button sets the first IAP entry's current value to 15000 and shows the sale
		// indicator.
		Assert.Equal(15000, globals.iap_data[0].current_value);
		Assert.True(m.iap_sale_currency_indicator.active);

		// Unlocking all sets mission 1's high score to 1, loads one more scene and destroys the
		// menu, so it must be rebuilt afterwards.
		int loads = Application.loaded.Count;
		scenes.click(test_button(m, "UNLOCK\nALL"));
		host.frame();
		Assert.Equal(1, globals.load_high_score(1));
		Assert.Equal(loads + 1, Application.loaded.Count);
		Assert.False(m);

		m = menu();
		scenes.click(test_button(m, "RESET\nROBRO"));
		host.frame();
		Assert.True(globals.supercharge_ready);

		m = menu();
		scenes.click(test_button(m, "RESET\nDATA"));
		host.frame();
		// Resetting data quits the application and deletes the saved goal key.
		Assert.True(Application.quit);
		Assert.False(PlayerPrefs.HasKey("current goal type 0"));

		// The quit flag is cleared so the quit panel checks below start out false.
		Application.quit = false;
		m = menu();
		// Escape at home opens the quit panel; no leaves the application running and the camera at
		// home, while yes quits.
		Input.press_key(KeyCode.Escape);
		host.frame();
		Assert.True(m.quit_panel.gameObject.active);
		scenes.click(m.quit_panel.no_button);
		host.frame();
		Assert.False(Application.quit);
		Assert.Equal(main_menu_camera_pos_enum.home, m.current_camera_pos);

		Input.press_key(KeyCode.Escape);
		host.frame();
		scenes.click(m.quit_panel.yes_button);
		host.frame();
		Assert.True(Application.quit);
		no_errors();
	}
}
