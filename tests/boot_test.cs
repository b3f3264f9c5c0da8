using System.IO;
using UnityEngine;
using Xunit;

public class boot_test : engine_test
{
	[Fact]
	public void boot_sets_up_the_game_and_loads_the_main_menu()
	{
		globals.platform = platform_enum.android_play;
		GoogleIAB.prices["com.game.currency.s"] = "$0.99";
		AndroidJavaObject.values["getPackageName"] = "com.game";
		scenes.boot();

		Assert.Equal("ms main menu", Application.loadedLevelName);
		Assert.Equal(100, globals.currency);
		Assert.Equal(3, globals.store_item[store_item_type_enum.consumable_health].level);
		Assert.Equal(3, globals.current_goal.Length);
		Assert.False(globals.music_muted);
		Assert.True(GameObject.Find("stinger jukebox"));
		Assert.Null(GameObject.Find("initialize"));
		Assert.True(IAP_handler.available);
		Assert.Equal("$0.99", globals.iap_data[0].price);
		Assert.Single(KontagentBinding.sessions);
		Assert.Equal(1, ZalrizoTermsBinding.sessions_opened);
		Assert.Equal("English", Localization.instance.currentLanguage);
		Assert.Contains("Rate us", EtceteraAndroid.review_prompt);
		no_errors();
	}

	[Fact]
	public void the_boot_keeps_the_purchase_check_and_starts_achievements_on_the_amazon_build()
	{
		globals.platform = platform_enum.android_generic;
		scenes.boot();

		// The generic Android setting comes out of the boot as the Amazon build, which is why
		// GameCircle is initialised exactly once.
		Assert.Equal(platform_enum.android_amazon, globals.platform);
		Assert.Equal(1, GameCircle.inits);
		Assert.True(gamecenter_handler.available);
		Assert.False(IAP_handler.testing_IAP);
		IAP_handler.purchase_product("currency.s");
		Assert.Equal(purchase_result_enum.failed, IAP_handler.purchase_result);
		no_errors();
	}

	[Fact]
	public void the_expansion_file_is_loaded_when_present_and_fetched_when_missing()
	{
		string folder = Directory.CreateTempSubdirectory().FullName;
		GooglePlayDownloader.folder = folder;
		obb_loader_behavior loader = obb_loader();
		// The temporary folder is empty, so the first frame finds no expansion file and asks for
		// one fetch.
		host.frame();
		Assert.Equal("Downloading...", loader.status_label.text);
		Assert.Equal(1, GooglePlayDownloader.fetches);
		// While the file is still missing, further frames never load the initialize level, and
		// Escape quits.
		host.frames(3);
		Assert.DoesNotContain("ms initialize", Application.loaded);
		Input.press_key(KeyCode.Escape);
		host.frame();
		Assert.True(Application.quit);

		File.WriteAllText(GooglePlayDownloader.GetMainOBBPath(null), "obb");
		host.frames(3);
		Assert.Equal("Starting!", loader.status_label.text);
		Assert.Equal("ms initialize", Application.loadedLevelName);
		Assert.Equal(platform_enum.android_play, globals.platform);
		Assert.Equal("v1.0", loader.version_label.text);
	}

	static obb_loader_behavior obb_loader()
	{
		GameObject g = new GameObject("obb loader");
		// The object stays inactive while the component and its labels are added, so the labels
		// are in place before it is switched on.
		g.active = false;
		obb_loader_behavior loader = g.AddComponent<obb_loader_behavior>();
		loader.status_label = scenes.child("status", g.transform).AddComponent<UILabel>();
		loader.version_label = scenes.child("version", g.transform).AddComponent<UILabel>();
		g.active = true;
		return loader;
	}

	[Fact]
	public void a_chosen_language_is_kept_and_used_on_the_next_boot()
	{
		Localization l = scenes.localization(scenes.language("English", "language English = English"), scenes.language("French", "language French = Francais"), scenes.language("German", "language German = Deutsch"));
		scenes.sound_master();
		GameObject g = new GameObject("language panel");
		g.active = false;
		language_panel_behavior panel = g.AddComponent<language_panel_behavior>();
		// Four buttons for three loaded languages; the fourth, "spare", checks that a button
		// beyond the list is ignored.
		panel.button = new button_behavior[] { scenes.button("b0", g.transform), scenes.button("b1", g.transform), scenes.button("b2", g.transform), scenes.button("spare", g.transform) };
		g.active = true;
		host.frame();
		Assert.Equal("French button", panel.button[1].name);
		Assert.Equal(Color.white, panel.button[0].background.color);

		scenes.click(panel.button[1]);
		host.frame();
		Assert.Equal("French", l.currentLanguage);
		Assert.Equal("French", PlayerPrefs.GetString("language"));
		Assert.Equal("Francais", panel.button[1].label.text);
		// The current language's button is white, so once French is chosen, English's button turns
		// gray.
		Assert.Equal(Color.gray, panel.button[0].background.color);
		// a button beyond the loaded languages does nothing
		scenes.click(panel.button[3]);
		host.frame();
		Assert.Equal("French", l.currentLanguage);

		// the next boot uses it, whatever the system language
		l.currentLanguage = "English";
		Application.systemLanguage = SystemLanguage.German;
		scenes.boot();
		Assert.Equal("French", l.currentLanguage);
		no_errors();
	}

	[Fact]
	public void with_no_language_stored_the_system_language_is_taken_only_when_it_is_loaded()
	{
		Localization l = scenes.localization(scenes.language("English", ""), scenes.language("German", ""));
		Application.systemLanguage = SystemLanguage.German;
		scenes.boot();
		Assert.Equal("German", l.currentLanguage);

		// The second boot starts afresh with a new localization; Japanese is not among its
		// languages, so English is kept.
		host.reset();
		l = scenes.localization(scenes.language("English", ""), scenes.language("German", ""));
		Application.systemLanguage = SystemLanguage.Japanese;
		scenes.boot();
		Assert.Equal("English", l.currentLanguage);
	}
}
