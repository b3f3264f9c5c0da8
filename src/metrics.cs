/*
 * Sends gameplay and menu events to an analytics binding as custom events, each with a name,
 * string fields st1 to st3 and an optional integer value. Every send is skipped in the editor. The
 * first session start also activates a persistent manager object, whose focus and quit callbacks
 * later open and close sessions. Per-mission run counts and a session total are cached in static
 * fields and mirrored to PlayerPrefs, so they survive restarts. start_run resets mission_currency
 * and bumps the run count, and report_run reads both back at the end of a run.
 */
using UnityEngine;

// this class is responsible for handling all the calls out to Kontagent for analytics
public class metrics
{
  /// <summary>
  /// Reset to zero by start_run and sent as run_currency by report_run.
  /// </summary>
  public static int mission_currency = 0;
  
  public static float start_time = 0; //for tracking *when* mission ended, in seconds from start of game
  
  /// <summary>
  /// Passed to startSession as the binding's test-mode flag.
  /// </summary>
  public static bool testing = false;
  
  
  // start a new kontagent session or resume from pause, call this as early as possible on each run
  public static void start_session()
  {
    if (Application.isEditor)
      return;
    
	KontagentBinding.startSession("YOUR_KONTAGENT_API_KEY", testing);
	
	// Device info carries the version with dots turned into underscores, so "1.2" is sent as
	// "1_2".
	System.Collections.Generic.Dictionary<string, string> c = new System.Collections.Generic.Dictionary<string, string>();
	c.Add("v_maj",globals.version.Replace(".","_"));
	KontagentBinding.sendDeviceInformation(c);

    // The increment reads through the lazy getter and writes through the setter, so the new count
    // is saved to PlayerPrefs at once. activate creates the manager only on its first call.
    total_sessions++;
	metrics_manager_behavior.activate();
  }

  // end the session, this takes the place of killing the app
  public static void end_session()
  {
    if (Application.isEditor)
      return;

    KontagentBinding.stopSession();
  }

  // start timer and run-specific metrics
  public static void start_run()
  {
    mission_currency = 0;
    start_time = Time.time;
	
	if (globals.current_mission != null) {
	    // The zero-run check comes before increment_total_runs, so the first-start events fire
	    // only on a mission's first run. Mission 0 also sends first_mission_started.
	    if (get_total_runs(globals.current_mission_number) == 0) {
			if (globals.current_mission_number == 0)
				report_progression("first_mission_started");
	        report_progression("first_start_mission_"+globals.current_mission_number);
	    }
		
		increment_total_runs(globals.current_mission_number);
	}
  }
  
  /// <summary>
  /// v defaults to -1, which means no value, and only v of 0 or more is added. For example,
  /// full_report("x", "menu") sends st1 alone.
  /// </summary>
  private static void full_report(string name, string st1, string st2 = null, string st3 = null, int v = -1)
  {
    if (Application.isEditor)
      return;
	
	System.Collections.Generic.Dictionary<string, string> dict = new System.Collections.Generic.Dictionary<string, string>();
	dict.Add("st1", st1);
	if (st2 != null)
		dict.Add("st2", st2);
	if (st3 != null)
		dict.Add("st3", st3);
	if (v > -1)
		dict.Add("v", v.ToString());
	KontagentBinding.customEvent(name, dict);
  }

  /// <summary>
  /// Convenience overloads that fill the skipped string fields with null.
  /// </summary>
  private static void full_report(string name, string st1, string st2, int v)
  {
    full_report(name, st1, st2, null, v);
  }
  
  private static void full_report(string name, string st1, int v)
  {
    full_report(name, st1, null, null, v);
  }
  
  
  /// <summary>
  /// Progression events put "progression" in st1 and the optional detail in st2.
  /// </summary>
  public static void report_progression(string name, string st2 = null)
  {
    full_report(name, "progression", st2);
  }
  
  public static void report_tutorial_step(tutorial_step_enum step)
  {
    full_report(step.ToString(), "progression", "tutorial");
  }
  
  
  public static void report_achievement(string achievement)
  {
    full_report(achievement, "achievement");
  }
  
  public static void report_ultralink(int number)
  {
    full_report(number.ToString(), "ultralink_collected");
  }
  
  public static void report_item_purchase(store_item_type_enum t)
  {
    // Sends the item's level as the event name, its type as st2 and the negated current price as
    // the value.
    full_report(globals.store_item[t].level.ToString(), "store_item", t.ToString(), -globals.store_item[t].current_price);
  }
  
  public static void report_premium_purchase(string purchase, int quantity, bool on_sale)
  {
    // The quantity becomes the event name, and the sale flag becomes readable text in st3.
    full_report(quantity.ToString(), "IAP", purchase, on_sale ? "on sale" : "not on sale");
  }
  
  
  public static void report_menu_navigation(string name)
  {
    full_report(name+"_enter", "menu");
    
    // Each menu name has its own first-visit flag. It defaults to 0 and is set to 1 after the
    // first report, so first_<name>_menu is sent once unless PlayerPrefs is cleared.
    if (PlayerPrefs.GetInt("first visit "+name,0) < 1)
    {
      report_progression("first_"+name+"_menu");
      PlayerPrefs.SetInt("first visit "+name,1);
    }
  }
  
  public static void report_mission_start(int n)
  {
    full_report("mission_start", "mission_"+n);
  }
  
  public static void report_link_clicked(string name)
  {
    full_report(name+"_clicked", "menu", "link");
  }
  
  public static void report_run(string end_condition)
  {
    if (Application.isEditor || globals.current_mission == null)
      return;
    
    string mission = "mission_"+globals.current_mission_number;
    
    //report the specific results
    if (end_condition == "victory")
      full_report("victory", mission, "run_results", globals.mission_score);
    else
      full_report(end_condition.ToString(), mission, "run_results", progress_segment_string());
    
    //report generic results
    full_report("run_currency", mission, "run", mission_currency);
    // This count already includes the current run, because start_run incremented it.
    full_report("total_runs_this_mission", mission, "run", get_total_runs(globals.current_mission_number));
    full_report("total_runs_overall", mission, "run", total_runs_overall);
    full_report("total_sessions", mission, "run", total_sessions);
  }
  
  public static void report_consumable(string name)
  {
    if (Application.isEditor || globals.current_mission == null)
      return;
    
    string mission = "mission_"+globals.current_mission_number;
    
    // Consumable use is grouped by the player's ten-mission progress band in st3.
    full_report(name, mission, "consumable", progress_segment_string());
  }
  
    // app global stats
  private static int total_runs_overall
  {
  	// Sums the cached run counts over every mission index.
  	get {
		int r = 0;
  	    for (int i = 0; i < globals.mission_count; ++i)
	      r += get_total_runs(i);
  	    return r;
		}
  }
  
  private static int missions_completed()
  {
  	// Counts missions whose saved high score is above zero.
  	int r = 0;
    for (int i = 0; i < globals.mission_count; ++i)
      if (globals.load_high_score(i) > 0)
      	r++;
    return r;
  }
  
	// consecutive missions grouped in sets of 10 for consumables
	  private static string progress_segment_string()
	  {
	  	// For example, a total_mission_progress of 23 gives 23 - 3 = 20, which returns "20-29".
	  	int start = globals.total_mission_progress - (globals.total_mission_progress % 10);
	    return start+"-"+(start+9);
	  }

  private static int[] _total_runs = null; // this will be initialized on demand the first time the number of times a mission was played is counted
  private static void increment_total_runs(int mission)
  {
    // Rebuilt whenever the array is null or shorter than mission_count, reloading each mission's
    // count from the "total runs i" key.
    if (_total_runs == null || _total_runs.Length < globals.mission_count) {
    	_total_runs = new int[globals.mission_count];
	    for (int i = 0; i < globals.mission_count; ++i)
	      _total_runs[i] = PlayerPrefs.GetInt("total runs "+i, 0);
	}
    _total_runs[mission]++;
    // Written back at once, so the count persists even if the session ends abruptly.
    PlayerPrefs.SetInt("total runs "+mission, _total_runs[mission]);
  }

  private static int get_total_runs(int mission)
  {
    // Same lazy load as increment_total_runs, so either call may be the first.
    if (_total_runs == null || _total_runs.Length < globals.mission_count) {
    	_total_runs = new int[globals.mission_count];
	    for (int i = 0; i < globals.mission_count; ++i)
	      _total_runs[i] = PlayerPrefs.GetInt("total runs "+i, 0);
	}
    return _total_runs[mission];
  }

  /// <summary>
  /// -1 marks the value as not yet loaded from PlayerPrefs.
  /// </summary>
  private static int _total_sessions = -1;
  
  private static int total_sessions
  {
    get {
		if (_total_sessions < 0) {
			_total_sessions = PlayerPrefs.GetInt("total sessions",0);
		}
    	return _total_sessions;
	}
	set {
		_total_sessions = value;
		PlayerPrefs.SetInt("total sessions",value);
	}
  }
}
