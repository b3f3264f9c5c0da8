// The start: does the engine's part for the first scene, "ms initialize", of the Amazon build.
// It creates the scene's objects with their inspector values, runs frames until the splash loads
// the next level, and prints what the game set up. PlayerPrefs are kept in a file, so a second
// run shows what the first saved.
using System;
using System.IO;
using UnityEngine;

static class example
{
	static void Main(string[] args)
	{
		PlayerPrefs.file = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "game-example-prefs.txt");
		Console.WriteLine("PlayerPrefs file: " + PlayerPrefs.file + (PlayerPrefs.HasKey("current goal type 0") ? " (saved by an earlier run)" : " (fresh install)"));

		// The Android build leaves its store to be chosen at start.
		globals.platform = platform_enum.android_generic;
		AndroidJavaObject.values["MODEL"] = "example device";
		AndroidJavaObject.values["getPackageName"] = "com.example.game";
		Application.levels.Add("ms initialize");
		Application.LoadLevel("ms initialize");
		host.frame();

		// The scene's prefabs.
		sfx_jukebox_behavior stinger = host.prefab(() => new GameObject("stinger jukebox prefab", typeof(AudioSource))).AddComponent<sfx_jukebox_behavior>();
		AmazonIAPManager amazon = host.prefab(() => new GameObject("AmazonIAPManager")).AddComponent<AmazonIAPManager>();
		GameCircleManager gamecircle = host.prefab(() => new GameObject("GameCircleManager")).AddComponent<GameCircleManager>();

		// The scene's objects.
		Localization localization = new GameObject("Localization").AddComponent<Localization>();
		localization.languages = new TextAsset[] {
			new TextAsset("English", "rate_me title = Enjoying the game?\nrate_me body = Please rate it."),
			new TextAsset("French", "rate_me title = Le jeu vous plait ?\nrate_me body = Donnez-lui une note."),
		};
		localization.currentLanguage = "English";

		GameObject scene = new GameObject("initialize");
		scene.active = false;
		initialize_behavior init = scene.AddComponent<initialize_behavior>();
		init.mission = new mission_class[] {
			new mission_class { name = "mission 1", init_scene = "ms mission 1 init", scene = new string[] { "ms m1 combat 1", "ms m1 rush 1" }, score = new int[] { 1000, 2000 } },
			new mission_class { name = "mission 2", init_scene = "ms mission 2 init", scene = new string[] { "ms m2 rush 1", "ms m2 combat 1" }, score = new int[] { 1500, 3000 } },
		};
		init.tutorial_scene = new tutorial_scene_class[] {
			new tutorial_scene_class { scene = 0, step = tutorial_step_enum.rush, tutorial_scene = "ms tutorial combat" },
		};
		init.stinger_jukebox_prefab = stinger;
		init.amazonIAP_manager_prefab = amazon;
		init.gamecircle_manager_prefab = gamecircle;
		scene.active = true;

		int frames = 0;
		while (Application.loadedLevelName == "ms initialize" && frames < 600)
		{
			host.frame();
			frames++;
		}

		Console.WriteLine("platform:   " + globals.platform);
		Console.WriteLine("version:    " + globals.version);
		Console.WriteLine("currency:   " + globals.currency);
		Console.WriteLine("store item levels:");
		foreach (var pair in globals.store_item)
			Console.WriteLine("  " + pair.Key + " = " + pair.Value.level);
		Console.WriteLine("current goals:");
		foreach (current_goal_class goal in globals.current_goal)
			Console.WriteLine("  " + goal.type + " " + goal.progress + "/" + goal.target);
		Console.WriteLine("language:   " + Localization.instance.currentLanguage);
		Console.WriteLine("analytics:  " + string.Join(", ", KontagentBinding.sessions) + ", sessions " + PlayerPrefs.GetInt("total sessions", 0));
		Console.WriteLine("stinger jukebox kept: " + (GameObject.Find("stinger jukebox") ? "yes" : "no"));
		Console.WriteLine("level loaded next: " + Application.loadedLevelName + " (after " + frames + " frames)");
		foreach (Exception e in host.errors)
			Console.WriteLine("error: " + e.Message);
		PlayerPrefs.Save();
	}
}
