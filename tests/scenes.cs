// What the scenes hold, built as the engine would load them: GameObjects, their components and
// inspector values. No game class of the tests' own.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Builders for the tests' scenes. build and fill wire a script's empty inspector references by
/// reflection, sharing one instance per singleton type through a dictionary. The other builders
/// assemble menus, mission UI, combat and rush sections, and prefabs, inside host.load or
/// host.prefab. The mission's dictionary lives in the static shared field, which mission_UI
/// replaces, so combat and rush sections built after it reuse its singletons.
/// </summary>
public static class scenes
{
	/// <summary>Scene objects that several others point at; one of each in a scene.</summary>
	static readonly Type[] singletons = {
		typeof(main_menu_behavior), typeof(mission_UI_behavior), typeof(mission_camera_behavior), typeof(combat_maingame_behavior),
		typeof(rush_maingame_behavior), typeof(swipe_catcher_behavior), typeof(hack_meter_behavior), typeof(menu_steel_behavior),
		typeof(robro_minigame_behavior), typeof(flight_section_behavior), typeof(sfx_jukebox_behavior),
	};

	/// <summary>What a script finds on its own object, through the shortcuts or GetComponent.</summary>
	static readonly Dictionary<Type, Type[]> needs = new Dictionary<Type, Type[]> {
		{ typeof(animated_model_behavior), new[] { typeof(Animation) } }, { typeof(combat_max_behavior), new[] { typeof(Animation) } },
		{ typeof(dredd_flying_max_behavior), new[] { typeof(Animation) } }, { typeof(enemy_behavior), new[] { typeof(Animation) } },
		{ typeof(sfx_jukebox_behavior), new[] { typeof(AudioSource) } }, { typeof(music_jukebox_behavior), new[] { typeof(AudioSource) } },
		{ typeof(bullet_behavior), new[] { typeof(AudioSource) } }, { typeof(rush_bullet_behavior), new[] { typeof(AudioSource) } },
		{ typeof(strength_challenge_behavior), new[] { typeof(AudioSource) } }, { typeof(mission_camera_behavior), new[] { typeof(Camera) } },
		{ typeof(ambient_sound_behavior), new[] { typeof(AudioSource) } }, { typeof(max_shield_behavior), new[] { typeof(AudioSource) } },
		{ typeof(coin_fountain_behavior), new[] { typeof(ParticleSystem) } }, { typeof(health_pip_behavior), new[] { typeof(UISprite) } },
		{ typeof(looping_fill_behavior), new[] { typeof(UIFilledSprite) } }, { typeof(text_squisher_behavior), new[] { typeof(UILabel) } },
		{ typeof(comic_panel_behavior), new[] { typeof(TweenPosition) } }, { typeof(dialogue_panel_behavior), new[] { typeof(TweenPosition) } },
		{ typeof(flying_coin_behavior), new[] { typeof(TweenPosition) } }, { typeof(progress_bar_behavior), new[] { typeof(TweenPosition) } },
		{ typeof(consumable_button_panel_behavior), new[] { typeof(TweenScale) } }, { typeof(continue_panel_behavior), new[] { typeof(TweenScale) } },
		{ typeof(goal_item_behavior), new[] { typeof(TweenScale) } }, { typeof(goals_panel_behavior), new[] { typeof(TweenScale) } },
		{ typeof(mission_control_panel_behavior), new[] { typeof(TweenScale) } }, { typeof(store_panel_behavior), new[] { typeof(TweenScale) } },
		{ typeof(stretch_bullet_behavior), new[] { typeof(TweenScale) } }, { typeof(turbo_button_panel_behavior), new[] { typeof(TweenScale) } },
		{ typeof(cooldown_button_behavior), new[] { typeof(TweenScale) } },
		{ typeof(toast_behavior), new[] { typeof(tweenpath_behavior) } }, { typeof(goal_toast_behavior), new[] { typeof(tweenpath_behavior) } },
		{ typeof(ultralink_toast_behavior), new[] { typeof(tweenpath_behavior) } }, { typeof(daily_challenge_toast_behavior), new[] { typeof(tweenpath_behavior) } },
		{ typeof(mission_UI_behavior), new[] { typeof(swipe_catcher_behavior) } },
		{ typeof(UILabel), new[] { typeof(UIFont) } },
	};

	/// <summary>What a script finds among its children.</summary>
	static readonly Dictionary<Type, Type[]> kids = new Dictionary<Type, Type[]> {
		{ typeof(cooldown_button_behavior), new[] { typeof(UIFilledSprite) } },
	};

	/// <summary>
	/// Scripts of these types go on an object made by button, so they sit beside a plain
	/// button_behavior and its UIButton, label and background.
	/// </summary>
	static readonly Type[] on_a_button = { typeof(store_item_behavior), typeof(toggle_button_behavior) };

	/// <summary>A scene object of type T with every inspector reference it leaves empty filled by
	/// a child object holding what the reference names, as the scene's author wired it. Call inside
	/// host.load, so Awake waits until the whole scene is built.</summary>
	public static T build<T>(string name, Transform parent = null, Dictionary<Type, Component> shared = null) where T : Component
	{
		// A null dictionary becomes a fresh one, so singletons are shared only within this build.
		// Depth starts at 0.
		return (T)build(typeof(T), name, parent, shared ?? new Dictionary<Type, Component>(), 0);
	}

	/// <summary>
	/// Button scripts are built through button with their own type, so their object gets the
	/// UIButton, label and background. The components listed in needs and kids are then added, and
	/// fill wires the script's references. Any other type gets a plain child, or a button object if
	/// it is listed in on_a_button. It then gets the components it needs, and finally the script
	/// itself through add.
	/// </summary>
	static Component build(Type type, string name, Transform parent, Dictionary<Type, Component> shared, int depth)
	{
		if (typeof(button_behavior).IsAssignableFrom(type))
		{
			button_behavior b = button(name, parent, type);
			// needs is matched by assignability, so a subclass picks up every entry keyed by one
			// of its base types.
			foreach (KeyValuePair<Type, Type[]> need in needs)
				if (need.Key.IsAssignableFrom(type))
					foreach (Type n in need.Value)
						add(b.gameObject, n, shared, depth);
			Type[] inside;
			if (kids.TryGetValue(type, out inside))
				foreach (Type k in inside)
					child(k.Name, b.transform).AddComponent(k);
			// Only types from the assembly that declares globals are filled. The depth limit of 8
			// stops recursion when references loop back through newly built objects.
			if (type.Assembly == typeof(globals).Assembly && depth < 8)
				fill(b, shared, depth);
			return b;
		}
		GameObject g = Array.IndexOf(on_a_button, type) >= 0 ? button(name, parent).gameObject : child(name, parent);
		foreach (KeyValuePair<Type, Type[]> need in needs)
			if (need.Key.IsAssignableFrom(type))
				foreach (Type n in need.Value)
					add(g, n, shared, depth);
		return add(g, type, shared, depth);
	}

	static Component add(GameObject g, Type type, Dictionary<Type, Component> shared, int depth)
	{
		// An existing component of the type is returned instead of adding a second one. This
		// covers a type listed both as a need and as the script being built.
		Component c = g.GetComponent(type);
		if (c)
			return c;
		c = g.AddComponent(type);
		// The first component of a singleton type added with this dictionary is recorded, and
		// later fills reuse it instead of building another.
		if (Array.IndexOf(singletons, type) >= 0 && !shared.ContainsKey(type))
			shared[type] = c;
		if (type.Assembly == typeof(globals).Assembly && depth < 8)
			fill(c, shared, depth);
		return c;
	}

	/// <summary>
	/// Components whose fields are being filled, innermost last. fill pushes on entry and pops on
	/// exit, so nested builds can see their ancestors.
	/// </summary>
	static readonly List<Component> chain = new List<Component>();

	/// <summary>
	/// Walks the public instance fields declared on each class, from the component's own type up
	/// to, but not including, MonoBehaviour. It gives each empty GameObject, Transform or concrete
	/// Component field a value.
	/// </summary>
	public static void fill(Component c, Dictionary<Type, Component> shared, int depth = 0)
	{
		chain.Add(c);
		for (Type t = c.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
			{
				if (f.IsDefined(typeof(HideInInspector), true))
					continue;
				UnityEngine.Object v = f.GetValue(c) as UnityEngine.Object;
				// A field that holds a live Unity object keeps it. A destroyed object tests false
				// and so is refilled.
				if (v)
					continue;
				Type ft = f.FieldType;
				// The nearest component in the chain with exactly the field's type is preferred,
				// and the chain includes c itself. A script built for a combat_maingame_behavior
				// field that has its own field of that type therefore gets the same combat object
				// back.
				Component existing = chain.FindLast(x => x.GetType() == ft);
				if (ft == typeof(GameObject))
					f.SetValue(c, child(f.Name, c.transform));
				else if (ft == typeof(Transform))
					f.SetValue(c, child(f.Name, c.transform).transform);
				else if (!typeof(Component).IsAssignableFrom(ft) || ft.IsAbstract)
					continue;
				else if (f.Name.EndsWith("prefab"))
					f.SetValue(c, host.prefab(() => build(ft, f.Name, null, new Dictionary<Type, Component>(), depth + 1).gameObject).GetComponent(ft));
				else if (existing || shared.TryGetValue(ft, out existing))
					f.SetValue(c, existing);
				else if (depth < 8)
					f.SetValue(c, build(ft, f.Name, c.transform, shared, depth + 1));
			}
		chain.RemoveAt(chain.Count - 1);
	}

	public static GameObject child(string name, Transform parent)
	{
		GameObject g = new GameObject(name);
		// The parent is set only when one is given; otherwise the object stays at the root.
		if (parent)
			g.transform.parent = parent;
		return g;
	}

	public static button_behavior button(string name, Transform parent = null, Type type = null)
	{
		button_behavior b = null;
		// The button is built inside its own host.load, so its scripts start only after its label
		// and background exist. type lets a button_behavior subclass take the place of the plain
		// one.
		host.load(() => {
			GameObject g = child(name, parent);
			g.AddComponent<UIButton>();
			b = (button_behavior)g.AddComponent(type ?? typeof(button_behavior));
			GameObject label = child("label", g.transform);
			// The label's font is a UIFont on the label's own object.
			label.AddComponent<UILabel>().font = label.AddComponent<UIFont>();
			label.AddComponent<UILocalize>();
			child("background", g.transform).AddComponent<UISprite>();
		});
		return b;
	}

	public static void click(Component c)
	{
		// The click goes through UICamera on the component's object, like a tap on it.
		UICamera.click(c.gameObject);
	}

	public static TextAsset language(string name, string text)
	{
		return new TextAsset(name, text);
	}

	public static Localization localization(params TextAsset[] languages)
	{
		GameObject g = new GameObject("Localization");
		// The object stays inactive while the component is added and its languages are set, then
		// becomes active. The component therefore starts with the languages already in place.
		g.active = false;
		Localization l = g.AddComponent<Localization>();
		l.languages = languages;
		g.active = true;
		return l;
	}

	/// <summary>
	/// Each named set gets one one-second clip named after it and stop_previous priority; with no
	/// names the set list is empty.
	/// </summary>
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
		// Tests depend on these values: mission 1's init scene "ms m1 init", its scenes (combat
		// then rush), its score thresholds of 1000 and 2000, and its two ultralinks.
		return new mission_class[] {
			new mission_class { name = "mission 1", init_scene = "ms m1 init", scene = new string[] { "ms m1 combat", "ms m1 rush" }, score = new int[] { 1000, 2000 }, ultralink = new int[] { 0, 1 } },
			new mission_class { name = "mission 2", init_scene = "ms m2 init", scene = new string[] { "ms m2 rush", "ms m2 combat" }, score = new int[] { 1500, 3000 }, ultralink = new int[] { 2, 3 } },
		};
	}

	/// <summary>"ms initialize": initialize_behavior with its prefabs, and the Localization object.</summary>
	public static initialize_behavior initialize()
	{
		Application.LoadLevel("ms initialize");
		host.frame();
		// Localization is created only when none exists, so booting again does not add a second
		// one.
		if (!UnityEngine.Object.FindObjectOfType(typeof(Localization)))
			localization(language("English", "rate_me title = Rate us\nrate_me body = Please"), language("French", "rate_me title = Notez\nrate_me body = Merci"));
		GameObject g = new GameObject("initialize");
		g.active = false;
		initialize_behavior init = g.AddComponent<initialize_behavior>();
		init.mission = missions();
		// Each prefab is a new object holding just the named component; the stinger also has an
		// AudioSource.
		init.stinger_jukebox_prefab = host.prefab(() => new GameObject("stinger", typeof(AudioSource))).AddComponent<sfx_jukebox_behavior>();
		init.amazonIAP_manager_prefab = host.prefab(() => new GameObject("AmazonIAPManager")).AddComponent<AmazonIAPManager>();
		init.gamecircle_manager_prefab = host.prefab(() => new GameObject("GameCircleManager")).AddComponent<GameCircleManager>();
		g.active = true;
		return init;
	}

	/// <summary>Boots through "ms initialize" until the splash loads the next level.</summary>
	public static void boot()
	{
		initialize();
		// Waits up to 300 frames for the splash to leave "ms initialize", then runs one more frame
		// so the next level's objects start.
		host.frames_until(() => Application.loadedLevelName != "ms initialize", 300);
		host.frame();
	}

	static menu_path_behavior path(menu_path_behavior p, params Vector3[] points)
	{
		// Adds one child node per point at that world position, appended to the path in order.
		for (int i = 0; i < points.Length; i++)
		{
			Transform node = child("node " + i, p.transform).transform;
			node.position = points[i];
			p.node.Add(node);
		}
		return p;
	}

	/// <summary>"ms main menu", after a boot: the menu, its panels, paths and buttons.</summary>
	public static main_menu_behavior main_menu()
	{
		main_menu_behavior m = null;
		host.load(() => {
			// A registered sound master is reused, and a new one is made only when none exists.
			if (!globals.sound_master)
				sound_master();
			m = build<main_menu_behavior>("main menu");
			Vector3 home = Vector3.zero;
			// Every camera path starts at the origin except the two ultralink side paths. Those
			// start at (-10, 0, 10), where the ultralink path ends.
			path(m.mission_camera_path, home, new Vector3(0, 0, 10), new Vector3(0, 0, 20));
			path(m.store_camera_path, home, new Vector3(10, 0, 0), new Vector3(20, 0, 0));
			path(m.ultralink_camera_path, home, new Vector3(-10, 0, 0), new Vector3(-10, 0, 10));
			path(m.ultralink_L_camera_path, new Vector3(-10, 0, 10), new Vector3(-20, 0, 10));
			path(m.ultralink_R_camera_path, new Vector3(-10, 0, 10), new Vector3(0, 0, 10));
			path(m.steel_camera_path, home, new Vector3(0, 10, 0));
			m.dialogue_panel.main_menu_dialogue = true;
			for (int i = 0; i < 12; i++)
				m.store_panel.main_store_panel.item_icon.Add(build<store_item_behavior>("item " + i, m.store_panel.main_store_panel.transform));
			m.ultralink_panel.position = main_menu_camera_pos_enum.ultralink_M;
			// Five codes, one per stored ultralink. The first four stored ultralinks get code set
			// 0 and the fifth gets -1.
			m.ultralink_panel.code_data = new TextAsset("codes", "c0\nc1\nc2\nc3\nc4");
			m.ultralink_panel.set_code_data = new TextAsset("set codes", "SET0");
			m.ultralink_panel.ultralink = new stored_ultralink_behavior[5];
			for (int i = 0; i < 5; i++)
			{
				// This uses the static shared dictionary, not the fresh one that built the menu.
				m.ultralink_panel.ultralink[i] = build<stored_ultralink_behavior>("stored ultralink " + i, m.ultralink_panel.transform, shared);
				m.ultralink_panel.ultralink[i].code_set = i < 4 ? 0 : -1;
			}
			menu_steel_behavior steel = m.steel;
			steel.idle_break_anims = new string[] { "idle break" };
			steel.minigame_anim = "minigame";
			steel.minigame_lose_anim = "lose";
			steel.minigame_win_anim = "win";
			steel.minigame_perfect_anim = "perfect";
			steel.minigame_miss_anim = "miss";
			steel.minigame_success_anim = new string[] { "success" };
			// Each of steel's animation names gets a one-second clip on its model.
			foreach (string clip in new string[] { "idle", "idle break", "minigame", "lose", "win", "perfect", "miss", "success" })
				steel.model.animation.add_clip(clip, 1f);
		});
		return m;
	}

	/// <summary>
	/// The current mission's singletons. mission_UI replaces this dictionary, and the combat, rush
	/// and mission camera builds pass it in so they reuse the mission UI's objects.
	/// </summary>
	public static Dictionary<Type, Component> shared = new Dictionary<Type, Component>();

	/// <summary>The mission's own objects, kept across its sections: the mission UI and camera.</summary>
	public static mission_UI_behavior mission_UI()
	{
		mission_UI_behavior ui = null;
		host.load(() => {
			if (!globals.sound_master)
				sound_master();
			// A fresh dictionary, so singletons from an earlier mission UI are not reused.
			shared = new Dictionary<Type, Component>();
			ui = build<mission_UI_behavior>("mission UI", null, shared);
			// a comic scene's own book registers itself when one is loaded
			UnityEngine.Object.DestroyImmediate(ui.comic_book.gameObject);
			ui.comic_book = null;
			ui.swap_init_panel.M_part = new GameObject[4];
			for (int i = 0; i < 4; i++)
				ui.swap_init_panel.M_part[i] = child("M part " + i, ui.swap_init_panel.transform);
			ui.swap_init_panel.M_complete.AddComponent<TweenScale>();
			ui.swap_init_panel.M_complete.AddComponent<TweenAlpha>();
			// One goal item per concurrent goal.
			ui.goals_panel.item = new goal_item_behavior[globals.CONCURRENT_GOALS];
			for (int i = 0; i < globals.CONCURRENT_GOALS; i++)
				ui.goals_panel.item[i] = build<goal_item_behavior>("goal " + i, ui.goals_panel.transform, shared);
			ui.goals_panel.prize_pip.Add(build<prize_pip_behavior>("pip", ui.goals_panel.transform, shared));
			((Behaviour)add(ui.consumable_button_panel.health_button.gameObject, typeof(tutorial_element_behavior), shared, 1)).enabled = false;
			ui.strength_challenge_panel.target.Add(build<strength_tilt_target_behavior>("target", ui.strength_challenge_panel.transform, shared));
			// The mission camera is built into the same dictionary, so later builds find this
			// camera.
			build<mission_camera_behavior>("mission camera", null, shared);
		});
		return ui;
	}

	public static void clips(Animation a, float length, params string[] names)
	{
		foreach (string n in names)
			a.add_clip(n, length);
	}

	/// <summary>
	/// The start sound set is empty, and next lists the actions that may follow this one.
	/// </summary>
	public static enemy_action_class action(string name, string animation, enemy_state_enum state, float duration, params string[] next)
	{
		return new enemy_action_class { name = name, animation = animation, state = state, duration = duration, next_action = next, start_sfx_set = "" };
	}

	/// <summary>An enemy prefab: it spawns, idles, then attacks Max's node with the bullet.</summary>
	public static enemy_behavior enemy_prefab(string name, int hp, bullet_behavior bullet)
	{
		// Actions chain spawn → default → attack → default, stunned returns to default, and dying
		// has no next action. Every clip lasts 0.3 s, and all but impact_hi loop.
		return host.prefab(() => {
			enemy_behavior e = build<enemy_behavior>(name);
			e.hp = hp;
			e.points = 100;
			e.hurt_animation = new string[] { "impact_hi" };
			e.spawn_action = action("spawn", "spawn", enemy_state_enum.spawning, 0.2f, "default");
			e.default_action = action("default", "idle", enemy_state_enum.idle, 1f, "attack");
			e.stunned_action = action("stunned", "stunned", enemy_state_enum.stunned, 0.3f, "default");
			e.dying_action = action("dying", "death", enemy_state_enum.dying, 1f);
			enemy_action_class attack = action("attack", "attack", enemy_state_enum.attacking, 1f, "default");
			// Without a bullet, the attack spawns nothing.
			attack.spawn = bullet ? bullet.gameObject : null;
			e.action.Add(attack);
			clips(e.model.animation, 0.3f, "spawn", "idle", "impact_hi", "stunned", "death", "attack");
			e.model.animation["idle"].wrapMode = WrapMode.Loop;
			e.model.animation["spawn"].wrapMode = WrapMode.Loop;
			e.model.animation["stunned"].wrapMode = WrapMode.Loop;
			e.model.animation["attack"].wrapMode = WrapMode.Loop;
			e.model.animation["death"].wrapMode = WrapMode.Loop;
			return e.gameObject;
		}).GetComponent<enemy_behavior>();
	}

	/// <summary>An enemy that offers the grapple once its hp is down to 1.</summary>
	public static enemy_behavior grapple_enemy_prefab(string name, int hp, int difficulty)
	{
		enemy_behavior e = enemy_prefab(name, hp, null);
		// A second host.prefab call on the built enemy adds the grapple component with no coin
		// fountain. It also adds three grapple actions, each returning to default.
		host.prefab(() => {
			enemy_grapple_behavior g = e.gameObject.AddComponent<enemy_grapple_behavior>();
			g.difficulty = difficulty;
			g.coin_fountain_prefab = null;
			e.action.Add(action("grapple start", "grapple_start", enemy_state_enum.grapple_ready, 10f, "default"));
			e.action.Add(action("grappling", "grappling", enemy_state_enum.grappling, 10f, "default"));
			e.action.Add(action("grapple win", "attack", enemy_state_enum.attacking, 1f, "default"));
			clips(e.model.animation, 0.3f, "grapple_start", "grappling");
			e.model.animation["grapple_start"].wrapMode = WrapMode.Loop;
			e.model.animation["grappling"].wrapMode = WrapMode.Loop;
			return e.gameObject;
		});
		return e;
	}

	/// <summary>A straight swipe on the touch screen, over three frames.</summary>
	public static void swipe(Vector2 delta)
	{
		// Three frames: a touch begins at the screen centre, moves by delta, then lifts. The tests
		// use (-200, 0) and (200, 0) to change lanes and (0, 200) and (0, -200) to jump and slide.
		Vector2 centre = new Vector2(Screen.width / 2f, Screen.height / 2f);
		Input.touches = new Touch[] { new Touch { position = centre, phase = TouchPhase.Began } };
		host.frame();
		Input.touches = new Touch[] { new Touch { position = centre + delta, phase = TouchPhase.Moved } };
		host.frame();
		Input.touches = new Touch[0];
		host.frame();
	}

	public static bullet_behavior bullet_prefab(float speed, int damage)
	{
		return host.prefab(() => {
			bullet_behavior b = build<bullet_behavior>("bullet");
			b.speed = speed;
			b.damage = damage;
			// The explosion that build filled in is cleared.
			b.explosion = null;
			return b.gameObject;
		}).GetComponent<bullet_behavior>();
	}

	/// <summary>A combat section of nodes in a row, 4 units apart, with what it spawns; after
	/// mission_UI.</summary>
	public static combat_maingame_behavior combat(int nodes, params GameObject[] spawn)
	{
		combat_maingame_behavior c = null;
		host.load(() => {
			c = build<combat_maingame_behavior>("combat", null, shared);
			// The built enter node is destroyed and left null.
			UnityEngine.Object.DestroyImmediate(c.enter_node.gameObject);
			c.enter_node = null;
			for (int i = 0; i < nodes; i++)
			{
				combat_node_behavior n = build<combat_node_behavior>("node " + i, c.arena.transform, shared);
				// With 3 nodes, they sit at x 0, 4 and 8, and each enemy position is 2 units ahead
				// of its node in z.
				n.transform.position = new Vector3(i * 4, 0, 0);
				n.enemy_pos.transform.position = new Vector3(i * 4, 0, 2);
				c.node.Add(n);
			}
			c.exit_node.transform.position = new Vector3(0, 0, -10);
			c.spawn_list.AddRange(spawn);
			c.spawn_frequency = 0.2f;
			combat_max_behavior max = c.max;
			// Max's clips last 0.3 s; idle_2 loops and collapse holds its last frame.
			clips(max.model.animation, 0.3f, "idle_2", "run", "attack_1", "attack_2", "attack_3", "attack_4", "hurt_low", "collapse", "steel_blast", "pulse", "victory", "trans_enter", "trans_idle", "dash_attack_R", "dash_attack_L", "throw_turborang", "turborang_hold", "jump_back", "combat_jump", "tumble");
			max.model.animation["idle_2"].wrapMode = WrapMode.Loop;
			max.model.animation["collapse"].wrapMode = WrapMode.ClampForever;
			max.model.finisher_anim = new string[0];
			clips(max.strength_model.animation, 0.3f, "idle", "trans_enter", "trans_exit", "trans_idle", "grapple", "attack", "hurt");
			clips(max.steel_blaster_model.animation, 0.3f, "idle_2", "steel_blast", "turborang_hold", "turborang_attk", "pulse");
			max.strength_model.animation["grapple"].wrapMode = WrapMode.Loop;
		});
		return c;
	}

	/// <summary>A track piece prefab: nodes every 10 units along z, node 0 at its origin.</summary>
	public static rush_path_behavior piece(string name, int nodes, Action<rush_path_behavior> extra = null)
	{
		// With 3 nodes they sit at local z 0, 10 and 20. extra runs before the prefab is returned,
		// so its changes become part of the prefab.
		return host.prefab(() => {
			rush_path_behavior p = new GameObject(name).AddComponent<rush_path_behavior>();
			for (int i = 0; i < nodes; i++)
			{
				rush_node_behavior n = child("node " + i, p.transform).AddComponent<rush_node_behavior>();
				n.transform.localPosition = new Vector3(0, 0, i * 10);
				p.node.Add(n);
			}
			if (extra != null)
				extra(p);
			return p.gameObject;
		}).GetComponent<rush_path_behavior>();
	}

	static void pickup(pickup_behavior p, pickup_type_enum type, int value)
	{
		p.type = type;
		p.pickup_value = value;
	}

	/// <summary>A rush section: Max with his speed and flight models under a dolly, pieces to
	/// chain, pickups to pool; after mission_UI.</summary>
	public static rush_maingame_behavior rush(int pieces, params rush_path_behavior[] intro)
	{
		rush_maingame_behavior r = null;
		host.load(() => {
			r = build<rush_maingame_behavior>("rush", null, shared);
			// The watcher and pieces that build filled in are destroyed; the pieces are replaced
			// by 3-node prefabs.
			UnityEngine.Object.DestroyImmediate(r.watcher.gameObject);
			r.watcher = null;
			foreach (rush_path_behavior built in new rush_path_behavior[] { r.start_piece, r.end_piece, r.safe_piece })
				UnityEngine.Object.DestroyImmediate(built.gameObject);
			r.start_piece = piece("start", 3);
			r.end_piece = piece("end", 3);
			r.safe_piece = piece("safe", 3);
			r.piece_prefab = new rush_path_behavior[] { piece("plain a", 3), piece("plain b", 3) };
			r.intro_piece_prefabs.AddRange(intro);
			r.pieces_remaining = pieces;
			r.daily_challenge_piece_range = new int_range(0, 1);
			// Money, bonus coin, health and daily challenge pickups pay 1, 5, 1 and 1.
			pickup(r.money_pickup_prefab, pickup_type_enum.money, 1);
			pickup(r.bonus_coin_pickup_prefab, pickup_type_enum.bonus_coin, 5);
			pickup(r.health_pickup_prefab, pickup_type_enum.health, 1);
			pickup(r.daily_challenge_pickup_prefab, pickup_type_enum.daily_challenge, 1);
			// The speed model is built under Max with the mission's dictionary, so it finds the
			// rush's singletons.
			build<max_speed_model_behavior>("speed model", r.max.transform, shared);
			clips(r.max.flight_model.animation, 0.5f, "takeoff", "flying_loop", "landing", "transform_enter", "swerve_left", "swerve_right");
		});
		return r;
	}

	/// <summary>A booted mission's combat section, Max at full health.</summary>
	public static combat_maingame_behavior combat_section(int nodes, params GameObject[] spawn)
	{
		boot();
		mission_UI();
		combat_maingame_behavior c = combat(nodes, spawn);
		// Full health is set only after the combat is built.
		globals.max_current_hp = globals.max_maximum_hp;
		return c;
	}

	/// <summary>A booted mission's rush section, Max at full health and running.</summary>
	public static rush_maingame_behavior rush_section(int pieces, params rush_path_behavior[] intro)
	{
		boot();
		// The health tutorial step is marked finished before the mission UI is built.
		globals.set_tutorial_step_finished(tutorial_step_enum.health);
		mission_UI();
		rush_maingame_behavior r = rush(pieces, intro);
		globals.max_current_hp = globals.max_maximum_hp;
		// Waits up to 100 frames for Max to start running.
		host.frames_until(() => r.max.state == max_rush_state_enum.running, 100);
		return r;
	}

	/// <summary>A piece with a coin path of one template, its coins in the centre lane.</summary>
	public static rush_path_behavior coin_piece(params float[] z)
	{
		// coin_piece(5, 10, 15) puts three coins at z 5, 10 and 15, all at x 0.
		return piece("coins", 3, p => {
			rush_coin_path_behavior path = child("coin path", p.transform).AddComponent<rush_coin_path_behavior>();
			rush_coin_path_template t = child("template", path.transform).AddComponent<rush_coin_path_template>();
			foreach (float d in z)
				t.pickupLocations.Add(new Vector3(0, 0, d));
			path.templates = new rush_coin_path_template[] { t };
		});
	}
}
