// What the scenes hold, built as the engine would load them: GameObjects, their components and
// inspector values. No game class of the tests' own.
using UnityEngine;

public static class scenes
{
	public static GameObject child(string name, Transform parent)
	{
		GameObject g = new GameObject(name);
		if (parent)
			g.transform.parent = parent;
		return g;
	}

	/// <summary>An NGUI button: collider, UIButton, button_behavior, a localized label and a background.</summary>
	public static button_behavior button(string name, Transform parent = null)
	{
		GameObject g = child(name, parent);
		g.active = false;
		g.AddComponent<UIButton>();
		button_behavior b = g.AddComponent<button_behavior>();
		GameObject label = child("label", g.transform);
		label.AddComponent<UILabel>();
		label.AddComponent<UILocalize>();
		child("background", g.transform).AddComponent<UISprite>();
		g.active = true;
		return b;
	}

	public static void click(Component c)
	{
		UICamera.click(c.gameObject);
	}

	public static TextAsset language(string name, string text)
	{
		return new TextAsset(name, text);
	}

	public static Localization localization(params TextAsset[] languages)
	{
		GameObject g = new GameObject("Localization");
		g.active = false;
		Localization l = g.AddComponent<Localization>();
		l.languages = languages;
		g.active = true;
		return l;
	}

	public static sound_master_behavior sound_master(params string[] sets)
	{
		GameObject g = new GameObject("sound master");
		g.active = false;
		sound_master_behavior s = g.AddComponent<sound_master_behavior>();
		s.sfx_set = new sfx_set_class[sets.Length];
		for (int i = 0; i < sets.Length; i++)
			s.sfx_set[i] = new sfx_set_class { name = sets[i], priority = sfx_priority_enum.stop_previous, sfx = new AudioClip[] { new AudioClip(sets[i], 1f) } };
		g.active = true;
		return s;
	}

	public static mission_class[] missions()
	{
		return new mission_class[] {
			new mission_class { name = "mission 1", init_scene = "ms m1 init", scene = new string[] { "ms m1 combat", "ms m1 rush" }, score = new int[] { 1000, 2000 }, ultralink = new int[] { 0, 1 } },
			new mission_class { name = "mission 2", init_scene = "ms m2 init", scene = new string[] { "ms m2 rush", "ms m2 combat" }, score = new int[] { 1500, 3000 }, ultralink = new int[] { 2, 3 } },
		};
	}

	/// <summary>"ms initialize": initialize_behavior with its prefabs, and the Localization object.</summary>
	public static initialize_behavior initialize(bool testing_IAP = false)
	{
		Application.LoadLevel("ms initialize");
		host.frame();
		if (!Object.FindObjectOfType(typeof(Localization)))
			localization(language("English", "rate_me title = Rate us\nrate_me body = Please"), language("French", "rate_me title = Notez\nrate_me body = Merci"));
		GameObject g = new GameObject("initialize");
		g.active = false;
		initialize_behavior init = g.AddComponent<initialize_behavior>();
		init.mission = missions();
		init.stinger_jukebox_prefab = host.prefab(() => new GameObject("stinger", typeof(AudioSource))).AddComponent<sfx_jukebox_behavior>();
		init.amazonIAP_manager_prefab = host.prefab(() => new GameObject("AmazonIAPManager")).AddComponent<AmazonIAPManager>();
		init.gamecircle_manager_prefab = host.prefab(() => new GameObject("GameCircleManager")).AddComponent<GameCircleManager>();
		init.testing_IAP = testing_IAP;
		g.active = true;
		return init;
	}

	/// <summary>Boots through "ms initialize" until the splash loads the next level.</summary>
	public static void boot()
	{
		initialize();
		host.frames_until(() => Application.loadedLevelName != "ms initialize", 300);
		host.frame();
	}
}
