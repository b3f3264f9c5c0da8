/*
 * Keeps the game's process-wide state in static members and saves most of it through PlayerPrefs.
 * Each lazily built cache (tutorial steps, ultralinks, store items, goals, multisession counters)
 * is filled from PlayerPrefs the first time it is read. Gameplay code calls the increment helpers,
 * which update saved counters, report achievement fractions and feed the goal tracker; a goal that
 * reaches its target is either shown through the mission UI's toast or collected at once. Missions
 * advance through set_current_mission, start_mission and load_next_mission_scene, which load Unity
 * scenes by name. The scene behaviours and the mission array must be assigned before the helpers
 * that use them run, and store levels and currency reach PlayerPrefs only through
 * save_store_items.
 */
using UnityEngine;
using System.Collections.Generic;

public class globals
{
	public static float FULL_TIMESCALE = 1f;
	/// <summary>
	/// Read by mission_damage_multiplier, which multiplies it by the mission index plus one.
	/// </summary>
	public static float PER_MISSION_DAMAGE_INCREASE = 0.5f;
	public static int SPLAT_DAMAGE = 1;
	public static float MAX_MOVE_SPEED = 0.5f;
	public static float MAX_BULLET_DURATION = 0.25f;
	public static float MAX_RUSH_SPEED = 20f;
	public static float MAXIMUM_DODGE_DURATION = 0.5f;
	/// <summary>
	/// Default currency when load_store_items finds no saved "currency" key.
	/// </summary>
	public static int STARTING_CURRENCY = 100;
	/// <summary>
	/// Number of continue levels added when a continues purchase is resolved.
	/// </summary>
	public static int CONTINUES_PER_IAP = 5;
	public static float MAX_TRANSFORM_DURATION = 0.5f;
	public static float MAX_MELEE_ATTACK_DELAY = 0.2f;
	public static float STRENGTH_CHALLENGE_GOAL = 10f;
	public static platform_enum platform = platform_enum.ios;
	public static int POINTS_PER_PUNCH = 10;
	public static int STRENGTH_MOMENT_WIN_POINTS = 100;
	/// <summary>
	/// change_currency adds this many points per coin before the coin doubler applies, so doubling
	/// changes currency but not score.
	/// </summary>
	public static int POINTS_PER_COIN = 10;
	/// <summary>
	/// restart_current_section subtracts this from mission_score and then floors the score at 1.
	/// </summary>
	public static int CONTINUE_POINT_COST = 5000;
	public static bool iphone4 = false;
	public static bool crosspad_on_4 = true;
	public static bool jukeboxes_complain = false;
	public static bool using_test_buttons = true;
	public static int STRENGTH_TILT_COIN_VALUE = 50;
	public static int RUSH_POINTS_PER_SECOND = 10;
	public static int MAX_COIN_PITCH = 15;
	public static float COIN_PITCH_RESET_TIME = 0.5f;
	public static int REGEN_FREQUENCY = 30;
	public static float COMBAT_PICKUP_DISAPPEAR_TIME = 4f;
	public static int HEALTH_CONSUMABLE_RESTORE = 5;
	public static float TURBO_COOLDOWN_DURATION = 10f;
	public static float TURBORANG_HOLD_TIME = 0.5f;
	public static float FOLLOW_CAM_MOVE_FACTOR = 0.67f;
	public static float FIRST_ROBRO_HOURS = 4f;
	public static float ROBRO_RECHARGE_HOURS = 24f;
	/// <summary>
	/// Sizes the collected-ultralink array. Indices above TOTAL_ULTRALINKS - 1 read as not
	/// collected and are refused when set.
	/// </summary>
	public static int TOTAL_ULTRALINKS = 24;
	public static int ULTRALINK_CODES_PER_SET = 4;
	public static int ULTRALINK_SLIDEKICK_COUNT = 15;
	public static int ULTRALINK_CURRENCY_COUNT = 5000;
	public static int ULTRALINK_ROBRO_COUNT = 10;
	public static int ULTRALINK_SHIELD_COUNT = 20;
	public static int ACHIEVEMENT_ROBRO_COUNT = 20;
	public static int ACHIEVEMENT_KILL_COUNT = 1000;
	public static int ACHIEVEMENT_CURRENCY_COUNT = 50000;
	public static int ACHIEVEMENT_CONTINUE_COUNT = 10;
	public static int ACHIEVEMENT_HEALTH_PACK_COUNT = 10;
	public static int ACHIEVEMENT_LOST_GRAPPLE_COUNT = 3;
	public static float AUDIO_SOURCE_MAX_DISTANCE = 800f;
	public static int HEALTH_TUTORIAL_REPEAT = 3;
	/// <summary>
	/// Number of goal slots. On a first run, slot i starts with goal type i because that is the
	/// PlayerPrefs default in init_goal_data.
	/// </summary>
	public static int CONCURRENT_GOALS = 3;
	public static int GOAL_REWARD = 250;
	public static int PRIZE_PROGRESS_MAX = 10;
	public static int FLYING_COINS_PER_GOAL_REWARD = 5;
	public static int FLYING_COIN_CLUSTER_RADIUS = 50;
	
	/// <summary>
	/// One charge level per turbo_move_enum value, where 1 means full. It is allocated on first
	/// read of turbo_fill.
	/// </summary>
	private static float[] _turbo_fill;	
	private static System.DateTime _supercharge_time;
	
	/// <summary>
	/// Points for the current run. save_mission_score stores it only when it beats the saved high
	/// score.
	/// </summary>
	public static int mission_score = 0;
	public static int mission_slidekicks = 0;
	public static bool perfect_run = true;
	public static int lost_grapples = 0;

	/// <summary>
	/// The setter clamps this to 0..max_maximum_hp, but this starting value is not clamped.
	/// </summary>
	private static int _max_current_hp = 10;
	public static bool supercharge_ready = false;
	public static bool supercharged = false;
	public static int health_tutorial_count = 0;
	public static bool max_shielded = false;
	
	/// <summary>
	/// Placement for the next rush section. restart_current_section sets both values back to zero
	/// in rush mode.
	/// </summary>
	public static Vector3 next_section_pos = Vector3.zero;
	public static float next_section_rot = 0f;
	
	/// <summary>
	/// Changed only through change_currency and load_store_items, and saved only by
	/// save_store_items.
	/// </summary>
	private static int _currency = 0;

	private static Dictionary<store_item_type_enum, store_item_class> _store_item;
	public static List<iap_data_class> iap_data;

	private static Dictionary<goal_type_enum, goal_data_class> _goal_data;

	private static current_goal_class[] _current_goal;
	
	public static int goal_prize_progress = 0;
	/// <summary>
	/// A negative backing value means the value has not been loaded yet, so the getter reads
	/// PlayerPrefs only once. The setter writes through on every assignment.
	/// </summary>
	public static int daily_challenge_progress {
		get {
			if (_daily_challenge_progress < 0) {
				_daily_challenge_progress = PlayerPrefs.GetInt("daily challenge progress", 0);
			}
			return _daily_challenge_progress;
		}
		set {
			PlayerPrefs.SetInt("daily challenge progress", value);
			_daily_challenge_progress = value;
		}
	}
	public static bool daily_challenge_complete {
		get {
			// With eight entries in daily_challenge_character, the challenge counts as complete at
			// progress 8 or more.
			return daily_challenge_progress >= daily_challenge_character.Length;
		}
	}
	/// <summary>
	/// The length of this array sets how many steps the daily challenge has.
	/// </summary>
	public static string[] daily_challenge_character = {"M ", "A ", "X ", "S ", "T ", "E ", "E ", "L"};
	private static int _daily_challenge_progress = -1;

	/// <summary>
	/// These are assigned by scene objects. The helpers test them with Unity's object truth check,
	/// which is false once the object is destroyed.
	/// </summary>
	public static mission_UI_behavior mission_UI;
	public static mission_camera_behavior mission_camera;
	public static combat_maingame_behavior combat_maingame;
	public static rush_maingame_behavior rush_maingame;
	public static sound_master_behavior sound_master;
	public static music_jukebox_behavior music_jukebox;

	/// <summary>
	/// Set only through the stinger_jukebox setter, which first destroys the previous jukebox's
	/// GameObject.
	/// </summary>
	private static sfx_jukebox_behavior _stinger_jukebox;

	private static mission_class[] _mission;
	public static string current_scene_name;

	public static mission_result_enum mission_result;
	
	public static mission_section_behavior current_section;

	public static tutorial_scene_class[] tutorial_scene;
	public static tutorial_scene_class current_tutorial_scene;
	/// <summary>
	/// Indexed by the enum's integer value. This works while tutorial_step_enum values run from 0
	/// upward without gaps.
	/// </summary>
	private static bool[] _tutorial_step_finished;
	private static bool[] _ultralink_collected;
	public static bool new_ultralink_collected = false;
	/// <summary>
	/// Caches integers that are saved under "multisession_variable_" plus the key.
	/// </summary>
	private static Dictionary<string, int> _multisession_variable;

	public globals()
	{
	}
	
	public static string google_play_public_key = string.Empty;
	
	private static string _version = string.Empty;
	private static string _bundle_id = string.Empty;
	private static string _device_model = string.Empty;
	
	/// <summary>
	/// The editor always gets "editor". Elsewhere the empty string means "not read yet", and the
	/// built "v"-prefixed version is cached after the first read.
	/// </summary>
	public static string version {
		get {
			if (Application.isEditor) {
				return "editor";
			}
			if (_version == string.Empty) {
				_version = "v" + BundleVersion.get();
			}
			return _version;
		}
	}
	/// <summary>
	/// Read from the current Android activity's package name and cached.
	/// resolve_unconsumed_purchase builds product ids from it.
	/// </summary>
	public static string bundle_id {
		get {
			if (_bundle_id == string.Empty) {
				if (Application.isEditor) {
					_bundle_id = "running.in.editor";
				} else {
					using (AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
						AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
						_bundle_id = obj_Activity.Call<string>("getPackageName");
					}
				}
			}
			return _bundle_id;
		}
	}
	/// <summary>
	/// Read from android.os.Build.MODEL on the first non-editor access and cached after that.
	/// </summary>
	public static string device_model {
		get {
			if (_device_model == string.Empty) {
				if (Application.isEditor) {
					_device_model = "editor";
				} else {
				
					using (AndroidJavaClass clsBuild = new AndroidJavaClass("android.os.Build")) {
					    _device_model = clsBuild.GetStatic<string>("MODEL");
					}
				}
			}
			return _device_model;
		}
	}
	
	/// <summary>
	/// Until this runs, both mute flags stay false regardless of what was saved.
	/// </summary>
	public static void init_mutes() {
		_mute_music = PlayerPrefs.GetInt("mute_music", 0) > 0;
		_mute_sfx = PlayerPrefs.GetInt("mute_sfx", 0) > 0;
	}
	
	private static bool _mute_music = false;
	private static bool _mute_sfx = false;
	
	/// <summary>
	/// Flips the flag and saves it as 1 or 0; init_mutes treats any value above 0 as muted.
	/// </summary>
	public static void toggle_music_mute() {
		_mute_music = !_mute_music;
		PlayerPrefs.SetInt("mute_music", _mute_music ? 1 : 0);
	}
	public static void toggle_sfx_mute() {
		_mute_sfx = !_mute_sfx;
		PlayerPrefs.SetInt("mute_sfx", _mute_sfx ? 1 : 0);
	}
	
	/// <summary>
	/// Sound effects also read as muted while the continue panel is active, without changing the
	/// saved setting.
	/// </summary>
	public static bool sfx_muted {
		get {
			if (mission_UI && mission_UI.continue_panel.active) {
				return true;
			}
			return _mute_sfx;
		}
	}
	public static bool music_muted {
		get {
			return _mute_music;
		}
	}
	
	/// <summary>
	/// The first read builds the goal table and slots through init_goal_data.
	/// </summary>
	public static current_goal_class[] current_goal {
		get {
			if (_current_goal == null || _current_goal.Length < 1) {
				init_goal_data();
			}
			return _current_goal;
		}
	}
		
	/// <summary>
	/// The first call loads every step's flag from "tutorial_finished_&lt;step name&gt;". Later
	/// calls only read the array.
	/// </summary>
	public static bool tutorial_step_finished(tutorial_step_enum s) {
		if (_tutorial_step_finished == null || _tutorial_step_finished.Length < 1) {
			_tutorial_step_finished = new bool[System.Enum.GetNames(typeof(tutorial_step_enum)).Length];
			for (int n = 0; n < _tutorial_step_finished.Length; n++) {
				string name = ((tutorial_step_enum)n).ToString();
				_tutorial_step_finished[n] = PlayerPrefs.GetInt("tutorial_finished_" + name, 0) > 0;
			}
		}
		return _tutorial_step_finished[(int)s];
	}
	/// <summary>
	/// Loads the flags if needed. A step that is already finished is skipped, so the key is written
	/// and the metric reported once per step.
	/// </summary>
	public static void set_tutorial_step_finished(tutorial_step_enum s) {
		if (_tutorial_step_finished == null || _tutorial_step_finished.Length < 1) {
			tutorial_step_finished(s);
		}
		if (!_tutorial_step_finished[(int)s]) {
			_tutorial_step_finished[(int)s] = true;
			PlayerPrefs.SetInt("tutorial_finished_" + s.ToString(), 1);
			metrics.report_tutorial_step(s);
		}
	}
	
	/// <summary>
	/// The first call loads all TOTAL_ULTRALINKS flags from "ultralink_collected_&lt;index&gt;". An
	/// index past the end returns false.
	/// </summary>
	public static bool ultralink_collected(int n) {
		if (_ultralink_collected == null || _ultralink_collected.Length < 1) {
			_ultralink_collected = new bool[globals.TOTAL_ULTRALINKS];
			for (int i = 0; i < _ultralink_collected.Length; i++) {
				_ultralink_collected[i] = PlayerPrefs.GetInt("ultralink_collected_" + i.ToString(), 0) > 0;
			}
		}
		if (n > TOTAL_ULTRALINKS - 1) {
			return false;
		}
		return _ultralink_collected[n];
	}
	/// <summary>
	/// An index past the end is logged and ignored before anything is loaded. Otherwise this writes
	/// and reports on every call, even for a link that was already collected.
	/// </summary>
	public static void set_ultralink_collected(int n) {
		if (n > TOTAL_ULTRALINKS - 1) {
			Debug.LogWarning("trying to set ultralink higher than TOTAL_ULTRALINKS: " + n.ToString());
			return;
		}
		if (_ultralink_collected == null || _ultralink_collected.Length < 1) {
			ultralink_collected(n);
		}
		_ultralink_collected[n] = true;
		PlayerPrefs.SetInt("ultralink_collected_" + n.ToString(), 1);
		metrics.report_ultralink(n);
	}
	/// <summary>
	/// Counts how many of mission m's listed ultralink indices are collected. It returns 0 when no
	/// missions are loaded.
	/// </summary>
	public static int mission_ultralinks_collected(int m) {
			if (mission == null) {
				return 0;
			}
			int ret = 0;
			foreach (int n in mission[m].ultralink) {
				if (ultralink_collected(n)) {
					ret++;
				}
			}
			return ret;
		}
		/// <summary>
		/// Counts mission m's ultralink indices that fall inside the valid range. It returns 1, not
		/// 0, when no missions are loaded, so paired with mission_ultralinks_collected it gives 0
		/// of 1.
		/// </summary>
		public static int mission_ultralinks_total(int m) {
			if (mission == null) {
				return 1;
			}
			int ret = 0;
			foreach (int n in mission[m].ultralink) {
				if (n < TOTAL_ULTRALINKS) {
					ret++;
				}
			}
			return ret;
		}
		/// <summary>
		/// Fills the cache the same way ultralink_collected does if it is empty, counting set flags
		/// while loading; otherwise it counts the cached flags.
		/// </summary>
		public static int total_ultralinks_collected() {
		int ret = 0;
		if (_ultralink_collected == null || _ultralink_collected.Length < 1) {
			_ultralink_collected = new bool[globals.TOTAL_ULTRALINKS];
			for (int i = 0; i < _ultralink_collected.Length; i++) {
				_ultralink_collected[i] = PlayerPrefs.GetInt("ultralink_collected_" + i.ToString(), 0) > 0;
				if (_ultralink_collected[i]) {
					ret++;
				}
			}
		} else {
			for (int i = 0; i < _ultralink_collected.Length; i++) {
				if (_ultralink_collected[i]) {
					ret++;
				}
			}
		}
		return ret;
	}
		
		/// <summary>
		/// Sums stars across every mission from the saved high scores. save_mission_score calls it
		/// after each save attempt.
		/// </summary>
		public static void check_total_stars() {
			int total = 0;
			for (int i = 0; i < mission.Length; i++) {
				int score = load_high_score(i);
				// A score above threshold 1 gives 3 stars, above threshold 0 gives 2, and any
				// positive score gives 1, as the mission panel and results count them. The total
				// is reported as a fraction of 12, so 6 stars reports 0.5.
				if (score > mission[i].score_threshold(1)) {
					total += 3;
				} else if (score > mission[i].score_threshold(0)) {
					total += 2;
				} else if (score > 0) {
					total += 1;
				}
			}
			gamecenter_handler.report_achievement(achievement_enum.total_stars, total / (12f));
		}
		
		/// <summary>
		/// On first use a key is loaded from PlayerPrefs with a default of 0. An amount of 0 only
		/// reads the value. Any other amount updates it, saves it and returns the new total. For
		/// example, "kills" saved as 41 returns and stores 42.
		/// </summary>
		public static int increment_multisession_variable(string key, int amount = 1) {
			if (_multisession_variable == null || _multisession_variable.Count < 1) {
				_multisession_variable = new Dictionary<string, int>();
			}
			if (!_multisession_variable.ContainsKey(key)) {
				_multisession_variable.Add(key, PlayerPrefs.GetInt("multisession_variable_" + key, 0));
			}
			if (amount != 0) {
				_multisession_variable[key] += amount;
				PlayerPrefs.SetInt("multisession_variable_" + key, _multisession_variable[key]);
			}
			return _multisession_variable[key];
		}
		/// <summary>
		/// Reads a counter through the increment path with amount 0, which loads it without
		/// writing.
		/// </summary>
		public static int get_multisession_variable(string key) {
			return increment_multisession_variable(key, 0);
		}
		
		/// <summary>
		/// Reports kills divided by ACHIEVEMENT_KILL_COUNT, so 250 kills reports 0.25. It also
		/// advances both combat goals.
		/// </summary>
		public static void increment_total_kills() {
			gamecenter_handler.report_achievement(achievement_enum.total_kills, increment_multisession_variable("kills") / (float)globals.ACHIEVEMENT_KILL_COUNT);
			increment_goal_progress(goal_type_enum.combat, 1);
			increment_goal_progress(goal_type_enum.combat_streak, 1);
		}
		/// <summary>
		/// Counts toward this mission's slide kicks and the slide_kick goal. No lifetime counter is
		/// kept.
		/// </summary>
		public static void increment_total_slidekicks() {
			mission_slidekicks++;
			increment_goal_progress(goal_type_enum.slide_kick, 1);
		}
		
		/// <summary>
		/// Reports lifetime robros as a fraction of ACHIEVEMENT_ROBRO_COUNT; 10 of 20 reports 0.5.
		/// </summary>
		public static void increment_total_robros() {
			gamecenter_handler.report_achievement(achievement_enum.total_robros, increment_multisession_variable("robros") / (float)globals.ACHIEVEMENT_ROBRO_COUNT);
		}
		/// <summary>
		/// Continue and health uses feed both an achievement counter and a goal. Shield uses feed
		/// only their goal, and other item types do nothing.
		/// </summary>
		public static void increment_total_consumable_use(store_item_type_enum type) {
			switch (type) {
			case store_item_type_enum.consumable_continue:
				gamecenter_handler.report_achievement(achievement_enum.total_continues, globals.increment_multisession_variable("continues") / (float)globals.ACHIEVEMENT_CONTINUE_COUNT);
				increment_goal_progress(goal_type_enum.continue_consumable, 1);
				break;
			case store_item_type_enum.consumable_health:
				gamecenter_handler.report_achievement(achievement_enum.total_health_packs, increment_multisession_variable("health_packs") / (float)globals.ACHIEVEMENT_HEALTH_PACK_COUNT);
				increment_goal_progress(goal_type_enum.health_consumable, 1);
				break;
			case store_item_type_enum.consumable_shield:
				increment_goal_progress(goal_type_enum.shield_consumable, 1);
				break;
			}
		}
		
		/// <summary>
		/// Read-only; all changes go through change_currency.
		/// </summary>
		public static int currency {
			get {
				return _currency;
			}
		}
		
		/// <summary>
		/// A positive n adds score on the undoubled amount, doubles n if the coin doubler has
		/// value, and then counts the doubled amount toward goals. For example, 5 coins with the
		/// doubler add 50 points, 10 currency and 10 goal progress. A zero or negative n skips all
		/// of that and changes currency and metrics directly.
		/// </summary>
		public static void change_currency(int n, bool count_for_goals = true) {
			if (n > 0) {
				mission_score += n * POINTS_PER_COIN;
				if (store_item[store_item_type_enum.coin_doubler].total_value > 0) {
					n *= 2;
				}
				if (count_for_goals) {
					increment_goal_progress(goal_type_enum.coins, n);
					increment_goal_progress(goal_type_enum.coin_streak, n);
				}
			}
			_currency += n;
			metrics.mission_currency += n;
		}
		/// <summary>
		/// Reports saved-up currency as a fraction of ACHIEVEMENT_CURRENCY_COUNT, so 25000 reports
		/// 0.5.
		/// </summary>
		public static void report_currency_achievement_progress() {
			gamecenter_handler.report_achievement(achievement_enum.currency, _currency / (float)ACHIEVEMENT_CURRENCY_COUNT);
		}
		public static bool can_afford_something {
			get {
				bool ret = false;
				// The loop does not stop early; the result is true if any single item is
				// affordable. A maxed item (price -1) can't be bought.
				foreach (KeyValuePair<store_item_type_enum, store_item_class> pair in store_item) {
					if (pair.Value.current_price >= 0 && currency >= pair.Value.current_price) {
						ret = true;
					}
				}
				return ret;
			}
		}
		
		// Check for upgrade achievements
		public static void check_total_upgrade_progress() {
			// Levels are summed over every store item, consumables included, and divided by the
			// sum of their max levels. The premium figure counts how many of the two premium items
			// have any level, giving 0, 0.5 or 1.
			float numerator = 0f;
			float denominator = 0f;
			float bonus_numerator = 0f;
			foreach (KeyValuePair<store_item_type_enum, store_item_class> pair in store_item) {
				numerator += pair.Value.level;
				denominator += pair.Value.max_level;
				if (pair.Key == store_item_type_enum.suit_repair || pair.Key == store_item_type_enum.coin_doubler) {
					if (pair.Value.level > 0) {
						bonus_numerator += 1f;
					}
				}
			}
			gamecenter_handler.report_achievement(achievement_enum.premium_upgrades, bonus_numerator / 2f);
			gamecenter_handler.report_achievement(achievement_enum.all_upgrades_maxed, numerator / denominator);
		}
		// Computes achievements for flawless mission completion
		public static void perfect_run_check() {
			// Only missions 0 and 3 have perfect-run achievements. Other missions report nothing
			// here.
			if (perfect_run) {
				if (globals.current_mission_number == 0) {
					gamecenter_handler.report_achievement(achievement_enum.perfect_mission_0, 1f);
				} else if (globals.current_mission_number == 3) {
					gamecenter_handler.report_achievement(achievement_enum.perfect_mission_3, 1f);
				}
			}
		}
	
	/// <summary>
	/// Whole scenes finished plus the fraction of the current scene, as a percentage. With 4
	/// scenes, current_scene 2 and section_progress 0.5, this gives 2*100/4 = 50 plus 0.5*25 = 12,
	/// so 62. Each part is truncated separately.
	/// </summary>
	public static int total_mission_progress {
		get {
			if (current_mission == null) {
				return 0;
			}
			int ret = (int)(current_mission.current_scene * 100f / current_mission.scene.Length);
			ret += (int)(section_progress * (100f / current_mission.scene.Length));
			return ret;
		}
	}
	
	public static int max_current_hp {
		get {
			return _max_current_hp;
		}
		set {
			_max_current_hp = Mathf.Clamp(value, 0, max_maximum_hp);
		}
	}
	
	/// <summary>
	/// The max_health item's total value, truncated to an int. It is also the upper bound for
	/// max_current_hp.
	/// </summary>
	public static int max_maximum_hp {
		get {
			return (int)store_item[store_item_type_enum.max_health].total_value;
		}
	}
	
	/// <summary>
	/// The first read builds the items and loads saved levels and currency.
	/// </summary>
	public static Dictionary<store_item_type_enum, store_item_class> store_item {
		get {
			if (_store_item == null || _store_item.Count < 1) {
				init_store_items();
			}
			return _store_item;
		}
	}

	/// <summary>
	/// The setter replaces the array outright. An empty or null array is rebuilt, zero-filled, on
	/// the next read.
	/// </summary>
	public static float[] turbo_fill {
		get {
			if (_turbo_fill == null || _turbo_fill.Length < 1) {
				_turbo_fill = new float[System.Enum.GetNames(typeof(turbo_move_enum)).Length];
			}
			return _turbo_fill;
		}
		set {
			_turbo_fill = value;
		}
	}
	
	/// <summary>
	/// Write-only. Assigning a new jukebox destroys the old one's GameObject, and assigning null
	/// destroys it and leaves none.
	/// </summary>
	public static sfx_jukebox_behavior stinger_jukebox {
		set {
			if (_stinger_jukebox) {
				UnityEngine.Object.Destroy(_stinger_jukebox.gameObject);
			}
			_stinger_jukebox = value;
		}
	}

	// Rush mode:
	public static float section_progress = 0f;

	public static mission_class[] mission {
		get {
			return _mission;
		}
		set {
			_mission = value;
		}
	}
	/// <summary>
	/// Null when no missions are loaded. Otherwise it indexes the array with the stored mission
	/// number.
	/// </summary>
	public static mission_class current_mission {
		get {
			if (_mission == null) {
				return null;
			}
			return _mission[_current_mission];
		}
	}
	public static int current_mission_number {
		get {
			return _current_mission;
		}
	}
	/// <summary>
	/// The value is (mission index + 1) * PER_MISSION_DAMAGE_INCREASE, floored at 1. Missions 0 and
	/// 1 give 1, mission 2 gives 1.5 and mission 3 gives 2.
	/// </summary>
	public static float mission_damage_multiplier {
		get {
			float ret = (_current_mission + 1) * globals.PER_MISSION_DAMAGE_INCREASE;
			if (ret < 1f) {
				return 1f;
			}
			return ret;
		}
	}
	public static int mission_count {
		get {
			if (_mission == null) {
				return 0;
			}
			return _mission.Length;
		}
	}
	private static int _current_mission = 0;
	
	/// <summary>
	/// Only stores the index. Later reads use it to index the mission array.
	/// </summary>
	public static void set_current_mission(int n) {
		_current_mission = n;
	}
	/// <summary>
	/// Setting current_scene to -1 makes the tutorial lookup in load_next_mission_scene, which
	/// matches current_scene + 1, start at scene 0. With no mission it falls back to the initialize
	/// scene.
	/// </summary>
	public static void start_mission() {
		if (_mission != null && _mission[_current_mission] != null) {
			_mission[_current_mission].current_scene = -1;
			Application.LoadLevel(_mission[_current_mission].init_scene);
		} else {
			Debug.Log("no mission found. returning to init scene.");
			Application.LoadLevel("ms initialize");
		}
	}
	public static bool continuing = true;
	public static bool quit_to_store = false;
	
	/// <summary>
	/// Clears current_tutorial_scene so it stays null unless a tutorial is chosen. In mission 0, an
	/// unfinished tutorial step tied to the next scene number replaces that scene; when several
	/// entries match, the last one wins. A tutorial load advances current_scene here, while a
	/// normal load leaves that to the mission.
	/// </summary>
	public static void load_next_mission_scene() {
		current_tutorial_scene = null;
		if (_mission != null) {
			string scene = string.Empty;
			if (_current_mission == 0) {
				foreach (tutorial_scene_class tsc in globals.tutorial_scene) {
					if (tsc.scene == globals.current_mission.current_scene + 1)  {
						if (!globals.tutorial_step_finished(tsc.step)) {
							scene = tsc.tutorial_scene;
							current_scene_name = scene;
							current_tutorial_scene = tsc;
						}
					}
				}
			}
			if (scene == string.Empty) {
				_mission[_current_mission].load_next_scene();
			} else {
				mission[_current_mission].current_scene++;
				Application.LoadLevelAdditiveAsync(scene);
			}
			section_progress = 0f;
		} else {
			Debug.Log("no mission found. reloading current scene.");
			Application.LoadLevel(Application.loadedLevel);
		}
	}
	/// <summary>
	/// Counts the continue as a consumable use and costs CONTINUE_POINT_COST points, with a floor
	/// of 1; a score of 3000 becomes 1. HP is refilled to the maximum. In rush mode the section
	/// placement and camera are reset before the current scene is loaded again on top.
	/// </summary>
	public static void restart_current_section() {
		increment_total_consumable_use(store_item_type_enum.consumable_continue);
		mission_score -= CONTINUE_POINT_COST;
		if (mission_score < 1) {
			mission_score = 1;
		}
		continuing = true;
		max_current_hp = max_maximum_hp;
		if (rush_maingame) {
			next_section_pos = Vector3.zero;
			next_section_rot = 0f;
			mission_camera.reset();
		}
		mission_UI.play_white_flash();
		Application.LoadLevelAdditiveAsync(current_scene_name);
	}
	/// <summary>
	/// Passing false sets time scale 0, which stops any Time.deltaTime-driven movement until true
	/// restores FULL_TIMESCALE.
	/// </summary>
	public static void full_timescale(bool b) {
		Time.timeScale = b ? FULL_TIMESCALE : 0f;
	}
	/// <summary>
	/// Destroys the mission UI and restores time scale before the results scene loads additively,
	/// so results run even after a pause.
	/// </summary>
	public static void load_results(mission_result_enum r) {
		if (mission_UI) {
			mission_UI.destroy();
		}
		full_timescale(true);
		mission_result = r;
		Application.LoadLevelAdditiveAsync("ms results");
	}
	/// <summary>
	/// Stops music and stingers, unpauses, reports the run under a reason chosen by quit_to_store,
	/// then loads the main menu.
	/// </summary>
	public static void quit_to_title() {
		mute_all_music();
		full_timescale(true);
		Debug.Log("quitting to main menu");
		metrics.report_run(quit_to_store ? "quit to store" : "quit to main menu");
		Application.LoadLevel("ms main menu");
	}
	public static void load_ending_comic(string scene) {
		full_timescale(true);
		Application.LoadLevelAdditiveAsync(scene);
	}
	
	/// <summary>
	/// Without a stinger jukebox the call does nothing. It logs only when jukeboxes_complain is
	/// set.
	/// </summary>
	public static void play_stinger_by_name(string s) {
		if (_stinger_jukebox) {
			_stinger_jukebox.play_by_name(s);
		} else if (jukeboxes_complain) {
			Debug.LogWarning("no stinger jukebox exists");
		}
	}
	/// <summary>
	/// An empty set name returns before any jukebox is touched.
	/// </summary>
	public static void play_stinger_from_set(string s) {
		if (s == string.Empty) {
			return;
		}
		if (_stinger_jukebox) {
			_stinger_jukebox.play_from_set(s);
		} else if (jukeboxes_complain) {
			Debug.LogWarning("no stinger jukebox exists");
		}
	}
	
	/// <summary>
	/// The duration f is passed through unchanged, so -1 reaches the jukebox as is.
	/// </summary>
	public static void change_music(string n, float f = -1) {
		if (music_jukebox) {
			music_jukebox.change_music(n, f);
		} else if (jukeboxes_complain) {
			Debug.LogWarning("no stinger jukebox exists");
		}
	}
	public static void play_music(string s) {
		change_music(s, -1);
	}
	
	public static void fade_out_music(float n = -1f) {
		if (music_jukebox) {
			music_jukebox.fade_out(n);
		} else if (jukeboxes_complain) {
			Debug.LogWarning("no music jukebox exists");
		}
	}
	
	public static void set_music_volume(float v) {
		if (music_jukebox) {
			music_jukebox.set_volume(v);
		}
	}
	
	/// <summary>
	/// Silences music by volume only, but stops the stinger's AudioSource outright.
	/// </summary>
	public static void mute_all_music() {
		set_music_volume(0f);
		if (_stinger_jukebox != null) {
			_stinger_jukebox.GetComponent<AudioSource>().Stop();
		}
	}
	
	/// <summary>
	/// Returns early if items already exist, so the table and saved levels are built once. Each
	/// entry's constructed level stays as the default only when no saved key exists for it.
	/// </summary>
	public static void init_store_items() {
		// Check
		if (_store_item != null && _store_item.Count > 0) {
			return;
		}
		
		// Create store item dictionary
		_store_item = new Dictionary<store_item_type_enum, store_item_class>();
		
		_store_item.Add(store_item_type_enum.consumable_health, 	new store_item_class(true, 		3, 1f, new int[] {1000}));
		_store_item.Add(store_item_type_enum.consumable_shield, 	new store_item_class(true, 		3, 1f, new int[] {500}));
		_store_item.Add(store_item_type_enum.consumable_continue, 	new store_item_class(true, 		3, 1f, new int[] {2500}));
		_store_item.Add(store_item_type_enum.coin_doubler, 			new store_item_class(false, 	0, 1f, new int[] {50000}));
		_store_item.Add(store_item_type_enum.suit_repair, 			new store_item_class(false, 	0, 1f, new int[] {25000}));
		_store_item.Add(store_item_type_enum.turbo_flight, 			new store_item_class(false, 	5, 1f, new int[] {500, 700, 900, 1100, 1400, 1700, 2000, 2300, 2700, 3100, 
																								3500, 4000, 4500, 5000, 5500, 6000, 7000, 10000, 15000, 20000}));
		_store_item.Add(store_item_type_enum.turbo_strength, 		new store_item_class(false, 	1, 1f, new int[] {500, 700, 900, 1100, 1400, 1700, 2000, 2300, 2700, 3100, 
																								3500, 4000, 4500, 5000, 5500, 6000, 7000, 10000, 15000, 20000}));
		_store_item.Add(store_item_type_enum.steel_hack, 			new store_item_class(false, 	1, 1f, new int[] {500, 700, 900, 1100, 1400, 1700, 2000, 2300, 2700, 3100, 
																								3500, 4000, 4500, 5000, 5500, 6000, 7000, 10000, 15000, 20000}));
		_store_item.Add(store_item_type_enum.turborang, 			new store_item_class(false, 	1, .5f, new int[] {500, 700, 900, 1100, 1400, 1700, 2000, 2300, 2700, 3100}));
		_store_item.Add(store_item_type_enum.turbo_pulse, 			new store_item_class(false, 	50, 2f, new int[] {500, 700, 900, 1100, 1400, 1700, 2000, 2300, 2700, 3100}));
		_store_item.Add(store_item_type_enum.max_health, 			new store_item_class(false, 	5, 1f, new int[] {100, 700, 900, 1100, 1400, 1700, 2000, 2300, 2700, 3100, 
																								3500, 4000, 4500, 5000, 5500, 6000, 7000, 10000, 15000, 20000}));
		_store_item.Add(store_item_type_enum.defense, 				new store_item_class(false, 	1, .25f, new int[] {500, 700, 900, 1100, 1400, 1700, 2000, 2300, 2700, 3100}));
				
		// Load from PlayerPrefs
		load_store_items();
		
		// IAP DATA
		iap_data = new List<iap_data_class>();
		// The purchase list is assigned only here, so it is null until the store items are first
		// built.
		iap_data.Add(new iap_data_class("currency.S", "chips10k", 10000));
		iap_data.Add(new iap_data_class("currency.M", "chips100k", 100000));
		iap_data.Add(new iap_data_class("currency.L", "chips500k", 500000));
	}
	/// <summary>
	/// Returns early once the table exists. Each slot restores its type, target and progress from
	/// PlayerPrefs, and a slot whose progress has reached its target is marked done. Everything is
	/// then saved back at once, so defaults become saved keys.
	/// </summary>
	public static void init_goal_data() {
		// Check
		if (_goal_data != null && _goal_data.Count > 0) {
			return;
		}
		
		// Create goal data dictionary
		_goal_data = new Dictionary<goal_type_enum, goal_data_class>();
		
		//										starting	increment per level
		_goal_data.Add(goal_type_enum.cactus, 			new goal_data_class(2, 25));
		_goal_data.Add(goal_type_enum.combat, 			new goal_data_class(10, 200));
		_goal_data.Add(goal_type_enum.coins, 			new goal_data_class(500, 10000));
		_goal_data.Add(goal_type_enum.friendly_fire, 	new goal_data_class(5, 100));
		_goal_data.Add(goal_type_enum.bullet_jump, 		new goal_data_class(5, 100));
		_goal_data.Add(goal_type_enum.turborang, 		new goal_data_class(5, 100));
		_goal_data.Add(goal_type_enum.health_consumable, new goal_data_class(3, 50));
		_goal_data.Add(goal_type_enum.slide_kick, 		new goal_data_class(5, 100));
		_goal_data.Add(goal_type_enum.strength_kill, 	new goal_data_class(2, 50));
		_goal_data.Add(goal_type_enum.coin_streak, 		new goal_data_class(25, 500));
		_goal_data.Add(goal_type_enum.flight, 			new goal_data_class(3, 50));
		_goal_data.Add(goal_type_enum.turbo_pulse, 		new goal_data_class(5, 100));
		_goal_data.Add(goal_type_enum.shield_consumable, new goal_data_class(3, 50));
		_goal_data.Add(goal_type_enum.bullet_slide, 	new goal_data_class(5, 100));
		_goal_data.Add(goal_type_enum.combat_streak, 	new goal_data_class(3, 50));
		_goal_data.Add(goal_type_enum.flight_coins, 	new goal_data_class(100, 2000));
		_goal_data.Add(goal_type_enum.hack, 			new goal_data_class(3, 25));
		_goal_data.Add(goal_type_enum.continue_consumable, new goal_data_class(3, 3));
		
		// Current goal data
		_current_goal = new current_goal_class[CONCURRENT_GOALS];
		for (int i = 0; i < CONCURRENT_GOALS; i++) {
			_current_goal[i] = new current_goal_class();
			// The default i gives first-run slots the goal types 0, 1 and 2.
			goal_type_enum t = (goal_type_enum)PlayerPrefs.GetInt("current goal type " + i.ToString(), i);
			int target = _goal_data[t].target_at_level(get_multisession_variable("goal level " + t.ToString()));
			_current_goal[i].type = t;
			// A saved target takes priority over the freshly computed one, so a slot's target does
			// not move when goal levels change.
			_current_goal[i].target = PlayerPrefs.GetInt("current goal target " + i.ToString(), target);
			_current_goal[i].progress = PlayerPrefs.GetInt("current goal progress " + i.ToString(), 0);
			if (_current_goal[i].progress >= _current_goal[i].target) {
				_current_goal[i].done = true;
			}
		}
		goal_prize_progress = PlayerPrefs.GetInt("goal prize progress", 0);
		save_current_goals();
	}
	
	/// <summary>
	/// The reward fires only when progress equals the step count exactly. It grants one continue
	/// level, which is not saved here, and starts a 24-hour timer for the next reset.
	/// </summary>
	public static void increment_daily_challenge_progress() {
		daily_challenge_progress++;
		if (daily_challenge_progress == daily_challenge_character.Length) {
			if (mission_UI && mission_UI.daily_challenge_toast) {
				mission_UI.daily_challenge_toast.show();
			}
			store_item[store_item_type_enum.consumable_continue].level++;
			set_next_daily_challenge();
		}
	}
	
	/// <summary>
	/// Every slot with this type advances, and progress keeps growing past the target. The done
	/// flag makes completion fire once. With a goal toast the slot stays done and the toast gets
	/// its index; without one, collect_current_goal replaces the slot at once.
	/// </summary>
	public static void increment_goal_progress(goal_type_enum type, int amount = 1) {
		if (_current_goal == null || _current_goal.Length < 1) {
			init_goal_data();
		}
		for (int n = 0; n < _current_goal.Length; n++) {
			if (_current_goal[n].type == type) {
				_current_goal[n].progress += amount;
				if (_current_goal[n].progress >= _current_goal[n].target && !_current_goal[n].done) {
					_current_goal[n].done = true;
					if (mission_UI && mission_UI.goal_toast) {
						mission_UI.goal_toast.show(n);
					} else {
						collect_current_goal(n);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Zeroes progress only in unfinished slots of the type, so a completed slot keeps its count.
	/// </summary>
	public static void reset_goal_progress(goal_type_enum type) {
		if (_current_goal == null || _current_goal.Length < 1) {
			init_goal_data();
		}
		for (int n = 0; n < _current_goal.Length; n++) {
			if (_current_goal[n].type == type && !_current_goal[n].done) {
				_current_goal[n].progress = 0;
			}
		}
	}
	
	/// <summary>
	/// The reward skips goal counting but still adds score and is doubled by the coin doubler.
	/// Raising this type's level makes its next target larger. Goals are not saved here, so
	/// save_current_goals must follow for the new slot to survive a restart.
	/// </summary>
	public static void collect_current_goal(int n) {
		change_currency(GOAL_REWARD, false);
		increment_multisession_variable("goal level " + _current_goal[n].type.ToString(), 1);
		// find next goal type
		int next_number = PlayerPrefs.GetInt("next goal type", 0);
		// Scans from the saved counter and skips any type already in a slot, including slot n's
		// old type; i = -1 restarts the scan after each skip. With slots 0, 1, 2 and counter 1,
		// the counter steps to 3.
		for (int i = 0; i < _current_goal.Length; i++) {
			if ((int)_current_goal[i].type == next_number) {
				next_number++;
				// Wraps back to type 0 after the last goal type.
				next_number %= System.Enum.GetNames(typeof(goal_type_enum)).Length;
				i = -1;
			}
		}
		PlayerPrefs.SetInt("next goal type", next_number);
		goal_type_enum next = (goal_type_enum)next_number;
		// init next goal
		_current_goal[n].type = next;
		_current_goal[n].target = _goal_data[next].target_at_level(get_multisession_variable("goal level " + next.ToString()));
		_current_goal[n].progress = 0;
		_current_goal[n].done = false;
	}
	
	/// <summary>
	/// The done flag is not saved; init_goal_data rebuilds it from progress and target.
	/// </summary>
	public static void save_current_goals() {
		if (_current_goal == null || _current_goal.Length < 1) {
			init_goal_data();
		}
		for (int n = 0; n < _current_goal.Length; n++) {
			PlayerPrefs.SetInt("current goal type " + n.ToString(), (int)_current_goal[n].type);
			PlayerPrefs.SetInt("current goal target " + n.ToString(), _current_goal[n].target);
			PlayerPrefs.SetInt("current goal progress " + n.ToString(), _current_goal[n].progress);
		}
		PlayerPrefs.SetInt("goal prize progress", goal_prize_progress);
	}
	
	/// <summary>
	/// Reads the slots without the lazy init the other goal methods do, so goal data must already
	/// be loaded.
	/// </summary>
	public static bool any_finished_goals() {
		for (int i = 0; i < _current_goal.Length; i++) {
			if (_current_goal[i].done) {
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Called per frame with Time.deltaTime. Each fill below 1 rises by deltaTime over its recharge
	/// time and is not clamped, so it can pass 1 by one frame's step.
	/// </summary>
	public static void increase_turbo_fills() {
		float turbo_recharge_time = 0;
		// Pulse
		if (turbo_fill[(int)turbo_move_enum.pulse] < 1f) {
			// The recharge time shortens by 0.5 s per upgrade level. For example, level 2 gives 10
			// - 1 = 9 seconds to fill from 0 to 1.
			turbo_recharge_time = TURBO_COOLDOWN_DURATION - store_item[store_item_type_enum.turbo_pulse].level * .5f;
			turbo_fill[(int)turbo_move_enum.pulse] += Time.deltaTime / turbo_recharge_time;
		}
		// Disc
		if (turbo_fill[(int)turbo_move_enum.turborang] < 1f) {
			// The disc uses the same formula with the turborang level; level 4 gives 10 - 2 = 8
			// seconds.
			turbo_recharge_time = TURBO_COOLDOWN_DURATION - store_item[store_item_type_enum.turborang].level * .5f;
			turbo_fill[(int)turbo_move_enum.turborang] += Time.deltaTime / turbo_recharge_time;
		}
	}
	/// <summary>
	/// Sets every turbo move to fully charged.
	/// </summary>
	public static void maximize_turbo_fills() {
		for (int i = 0; i < turbo_fill.Length; i++) {
			turbo_fill[i] = 1f;
		}
	}
	/// <summary>
	/// Sets every turbo move to empty.
	/// </summary>
	public static void init_turbo_fills() {
		for (int i = 0; i < turbo_fill.Length; i++) {
			turbo_fill[i] = 0f;
		}
	}
	
	/// <summary>
	/// Does nothing if the items were never built, so currency is not saved in that case either.
	/// </summary>
	public static void save_store_items() {
		// Check
		if (_store_item == null || _store_item.Count < 1) {
			return;
		}
		
		// Save
		foreach (KeyValuePair<store_item_type_enum, store_item_class> pair in store_item) {
			PlayerPrefs.SetInt("store item " + pair.Key.ToString(), pair.Value.level);
		}
		PlayerPrefs.SetInt("currency", _currency);
	}
	
	/// <summary>
	/// Each saved level defaults to the constructed level, and currency defaults to
	/// STARTING_CURRENCY.
	/// </summary>
	private static void load_store_items() {
		// Check
		if (_store_item == null || _store_item.Count < 1) {
			return;
		}
				
		// Load
		foreach (KeyValuePair<store_item_type_enum, store_item_class> pair in store_item) {
			pair.Value.level = PlayerPrefs.GetInt("store item " + pair.Key.ToString(), pair.Value.level);
		}
		_currency = PlayerPrefs.GetInt("currency", STARTING_CURRENCY);
	}
	
	/// <summary>
	/// Saves local time 24 hours ahead in DateTime binary form, as text that
	/// daily_challenge_time_check parses.
	/// </summary>
	private static void set_next_daily_challenge() {
		System.DateTime s = System.DateTime.Now.AddHours(24.0);
		PlayerPrefs.SetString("daily_challenge_time", s.ToBinary().ToString());
	}
	
	public static void daily_challenge_time_check() {
		// A missing key parses as 0, the "no timer" value. Assigning progress 0 below also saves
		// it through the property setter.
		long stored_time = long.Parse(PlayerPrefs.GetString("daily_challenge_time", "0"));
		// Stored values of 0 or -1 mean no timer is pending. After expiry, the timer is set to -1
		// so the reset happens only once. A local time's binary form is negative.
		if (stored_time != 0 && stored_time != -1 && System.DateTime.FromBinary(stored_time) < System.DateTime.Now) {
			daily_challenge_progress = 0;
			PlayerPrefs.SetString("daily_challenge_time", "-1");
		}
	}
	
	/// <summary>
	/// Schedules a local notification h hours ahead and saves that same moment as the next
	/// supercharge time.
	/// </summary>
	private static void set_next_robro(float h) {
		notification_handler.create_notification(h, Localization.instance.Get("notify title"), Localization.instance.Get("notify body"));
		_supercharge_time = System.DateTime.Now.AddHours(h);
		PlayerPrefs.SetString("supercharge_time", _supercharge_time.ToBinary().ToString());
	}
	
	/// <summary>
	/// The first run only schedules FIRST_ROBRO_HOURS and does not grant a robro. Afterwards, once
	/// the saved time has passed, it marks supercharge ready and schedules the next one from now,
	/// not from the due time. Due at 10:00 and checked at 15:00, the next is due at 15:00 the
	/// following day.
	/// </summary>
	public static void robro_check() {
		long stored_time = long.Parse(PlayerPrefs.GetString("supercharge_time", "0"));
		if (stored_time == 0) {// first time!
			set_next_robro(FIRST_ROBRO_HOURS);
		} else {
			if (System.DateTime.FromBinary(stored_time) < System.DateTime.Now) {
				supercharge_ready = true;
				notification_handler.clear();
				set_next_robro(ROBRO_RECHARGE_HOURS);
				increment_total_robros();
			}
		}
	}
	
	/// <summary>
	/// A negative m, the default, means the current mission. Unplayed missions read 0.
	/// </summary>
	public static int load_high_score(int m = -1) {
		if (m < 0) {
			m = _current_mission;
		}
		return PlayerPrefs.GetInt("mission_score " + m.ToString(), 0);
	}
	/// <summary>
	/// Writes only a new best. The first-beat metric fires when the old best was 0 or below. The
	/// total is summed from saved bests after the write, and stars are rechecked even when nothing
	/// was saved.
	/// </summary>
	public static void save_mission_score() {
		int current_score = load_high_score(_current_mission);
		if (mission_score > current_score) {
			if (current_score <= 0) {
				metrics.report_progression("first_beat_mission_" + _current_mission.ToString(), null);
			}
			PlayerPrefs.SetInt("mission_score " + _current_mission.ToString(), mission_score);
			gamecenter_handler.report_score("mission_score_" + _current_mission.ToString(), mission_score);
			int total = 0;
			for (int i = 0; i < mission.Length; i++) {
				total += load_high_score(i);
			}
			gamecenter_handler.report_score("total_score", total);
		}
		check_total_stars();
	}
	/// <summary>
	/// Missions with no score are skipped, and the total is sent only if some mission has a score.
	/// </summary>
	public static void report_all_scores() {
		int total = 0;
		for (int i = 0; i < mission_count; i++) {
			int value = load_high_score(i);
			if (value > 0) {
				gamecenter_handler.report_score("mission_score_" + i.ToString(), value);
				total += value;
			}
		}
		if (total > 0) {
			gamecenter_handler.report_score("total_score", total);
		}
	}
	
	/// <summary>
	/// Any positive high score counts as 100 percent. Otherwise the saved partial progress is
	/// returned.
	/// </summary>
	public static int load_mission_progress(int m = -1) {
		if (m < 0) {
			m = _current_mission;
		}
		if (load_high_score(m) > 0) {
			return 100;
		}
		return PlayerPrefs.GetInt("mission_progress " + m.ToString(), 0);
	}
	/// <summary>
	/// Saves only when the live percentage beats the stored one, so progress never goes down.
	/// </summary>
	public static void save_mission_progress() {
		if (total_mission_progress > load_mission_progress(_current_mission)) {
			PlayerPrefs.SetInt("mission_progress " + _current_mission.ToString(), total_mission_progress);
		}
	}
	
	/// <summary>
	/// Gives every mission a high score of 1, which load_mission_progress then reports as 100
	/// percent.
	/// </summary>
	public static void unlock_all_missions() {
		for (int i = 0; i < mission_count; i++) {
			PlayerPrefs.SetInt("mission_score " + i.ToString(), 1);
		}
	}
	
	/// <summary>
	/// Product ids are bundle_id plus "." plus a suffix. A continues purchase adds
	/// CONTINUES_PER_IAP levels. Currency packs go through change_currency without goal counting,
	/// so the coin doubler still doubles them. Saving at the end keeps the grant.
	/// </summary>
	public static void resolve_unconsumed_purchase(string id) {
		if (id == bundle_id + ".continues") {
			store_item[store_item_type_enum.consumable_continue].level += CONTINUES_PER_IAP;
			Debug.Log("unconsumed purchase resolved: continues");
		} else {
			for (int i = 0; i < iap_data.Count; i++) {
				if (id == bundle_id + "." + iap_data[i].product_id) {
					change_currency(iap_data[i].current_value, false);
					Debug.Log("unconsumed purchase resolved: " + iap_data[i].product_id);
				}
			}
		}
		save_store_items();
	}
	
	// Pause !
	public static void pause() {
		// Stops time first, then plays UI feedback, halves the music volume and shows the pause
		// panel; mission_UI must be set. unpause reverses this, also hides the goals panel, and
		// restores time last.
		globals.full_timescale(false);
		mission_UI.sfx_jukebox.play_from_set("SFX_UI_Consumable_Button_Pressed");
		set_music_volume(.5f);
		mission_UI.play_tap_vfx(mission_UI.pause_button.transform.position);
		mission_UI.pause_panel.active = true;
		mission_UI.show_score_and_currency(true);
	}
	public static void unpause() {
		mission_UI.sfx_jukebox.play_from_set("SFX_UI_Consumable_Button_Pressed");
		set_music_volume(1f);
		mission_UI.play_tap_vfx(mission_UI.pause_button.transform.position);
		mission_UI.pause_panel.active = false;
		mission_UI.goals_panel.active = false;
		mission_UI.show_score_and_currency(false);
		globals.full_timescale(true);
	}
	
	// General math
	public static float get_y_angle(Vector3 v1, Vector3 v2) {
		Vector3 over = v2 - v1;
		return Mathf.Atan2(over.x, over.z) * Mathf.Rad2Deg;
	}
	/// <summary>
	/// Drops Y, keeping the ground-plane coordinates as x and y.
	/// </summary>
	public static Vector2 xz(Vector3 v) {
		return new Vector2(v.x, v.z);
	}
	/// <summary>
	/// Walks up the parents, prefixing each name, so a child "B" under root "A" gives "/A/B".
	/// </summary>
	public static string full_path(Transform t) {
		string ret = "/" + t.name;
		while (t.parent) {
			t = t.parent;
			ret = "/" + t.name + ret;
		}
		return ret;
	}
	/// <summary>
	/// Projects a world point to screen pixels through one camera, then back into world space
	/// through the other. The screen point's z is its distance from the first camera, so the result
	/// sits at that same distance in front of the second.
	/// </summary>
	public static Vector3 camera_to_camera_point(Camera from, Camera to, Vector3 v) {
		return to.ScreenToWorldPoint(from.WorldToScreenPoint(v));
	}
}
