using System;
using System.Collections.Generic;
using UnityEngine;

// a set of functions for accessing the GameCircle API
public class gamecenter_handler
{
    /// <summary>
    /// Holds bundle-qualified ids of achievements already reported at 100%, so repeat full reports
    /// are skipped for the rest of the process.
    /// </summary>
    private static List<string> _completed_achievements;
	
	private static bool _available = false;
	private static bool _initialized = false;

	static private string _playername = "$playername";
	/// <summary>
	/// True only after initialize() has been called and the service has signalled ready; every
	/// reporting call checks this first.
	/// </summary>
	public static bool available
	{
		get
		{ return _available && _initialized; }
	}

	public static string playername
	{
		get { return _playername; }
	}
	
	// reciever for successful initialization of gamecenter
	private static void gamecircle_ready()
	{
		// the gamecircle is initialized and we are ready to make calls
		_available = true;
		
		// just to be safe here, report all the local high scores at start
		// this is so that any score that got stuck locally (due to bad internet,
		// for example) will be sent up to leaderboards on next boot.
		globals.report_all_scores();
		report_cached_achievements();
	}
	
	// reciever for unsuccessful initialization request of gamecenter
	private static void gamecircle_init_failed(string s)
	{
		// don't set _available here, because we want to allow retry attempts
		Debug.Log("Gamecircle Init Failed: " + s);
	}
	
	public static void load_player_alias(string a)
	{
		_playername = a;
	}
	
	// call this function once at startup to request notification when player alias/achievements sync up	
	public static void initialize()
	{
		// Guards against subscribing the event handlers twice, which would run gamecircle_ready
		// twice per ready event.
		if (_initialized)
			return;
		_initialized = true;
		GameCircleManager.serviceReadyEvent += gamecircle_ready;
		GameCircleManager.serviceNotReadyEvent += gamecircle_init_failed;
		GameCircleManager.playerAliasReceivedEvent += gamecenter_handler.load_player_alias;
		GameCircle.init(false, true, true, false);
	}

	public static void report_score(string leaderboard, int n)
	{
		if (!available)
			return;
		if (globals.platform == platform_enum.android_amazon)
			GameCircle.submitScore(globals.bundle_id+"."+leaderboard, n);
	}

	private static void report_cached_achievements()
	{
		if (!available)
			return;
		// loop through all values in the achievement name list
	    for (int i = 0; i < System.Enum.GetNames(typeof(achievement_enum)).Length; ++i) {
	      // look up the associated value in the cache
	      achievement_enum key = (achievement_enum)i;
		  // Stored as an int percentage, so 0.5 completion is cached as 50 and reported back as 50
		  // / 100 = 0.5.
		  float val = PlayerPrefs.GetInt("cached achievement "+key.ToString(),0);

	      if (val > 0) // if the value is greater than zero then we have a valid entry
	      {
			report_achievement(key, val / 100.0f);
	      	// Writing -1 rather than deleting keeps the entry but makes the val > 0 test skip it
	      	// on the next boot.
	      	PlayerPrefs.SetInt("cached achievement "+key.ToString(), -1); //remove the cached achievement after reporting it
	      }
	    }
	}
	
	// report an achievement with optional percent completed
	public static void report_achievement(achievement_enum achievement, float completion = 1)
	{
		string a = achievement.ToString();
		// Only the latest completion is cached per achievement, so an earlier higher value is
		// overwritten by a later lower one.
		if (!available) { // if not available, then put the achievement and its completion in the cache
			PlayerPrefs.SetInt("cached achievement "+a, (int)(completion * 100.0f));
			return;
		}
		
		bool duplicate = false;
		if (_completed_achievements != null && _completed_achievements.Count > 0 && _completed_achievements.IndexOf(globals.bundle_id+"."+a) > -1) {
			duplicate = true;
		}
		if (!duplicate) {
			if (globals.platform == platform_enum.android_amazon)
				GameCircle.updateAchievementProgress(globals.bundle_id+"."+a, completion*100);
			Debug.Log ("reported achievement: " + a + ": " + completion.ToString());
			// Partial progress is never added to the duplicate list, so partial updates are always
			// sent again.
			if (completion >= 1) {
				if (_completed_achievements == null)
					_completed_achievements = new List<string>();
				_completed_achievements.Add (globals.bundle_id+"."+a);
			}
		}
	}

	// display default modal achievements and leaderboards overlay
	public static void show_achievements()
	{
		GameCircle.showAchievementsOverlay();
	}
	
	public static void show_leaderboard()
	{
		GameCircle.showLeaderboardsOverlay();
	}
	
	public static void reset_achievements()
	{
		if (!available)
			return;
	}
}
