/*
 * Runs once at startup: it copies inspector settings into globals, creates the stinger jukebox
 * that persists across scenes, and sets up platform managers and low-end settings. It then
 * initializes store, goals, mutes, ratings, purchases, metrics and language in a fixed order.
 * sale_class is a plain serializable record that holds one sale: an id, a date split into month,
 * day and year, an item index and a quantity.
 */
using UnityEngine;

[System.Serializable]
public class sale_class
{
	public int id;
	public int day;
	public int month;
	public int year;
	public int item;
	public int quantity;
	
	/// <summary>
	/// Builds a one-line log form; for example, id 3, item 1 and quantity 500 end in "| 1@500".
	/// </summary>
	public string ToString()
	{
		return "sale " + id.ToString() + ": " + month.ToString() + "/" + day.ToString() + "/" + year.ToString()
			+ " | " + item.ToString() + "@" + quantity.ToString();
	}
}

public class initialize_behavior : splash_screen_behavior
{
	public mission_class[] mission;
	public tutorial_scene_class[] tutorial_scene;
	public AmazonIAPManager amazonIAP_manager_prefab;
	public GameCircleManager gamecircle_manager_prefab;
	public sfx_jukebox_behavior stinger_jukebox_prefab;
		
	public bool jukeboxesComplain = true;
    public bool testing_IAP;
	public bool testing_metrics = true;
	
    public bool using_test_buttons;
    public bool test_as_iphone4;
	public bool crosspad_on_4 = true;
	public float timescale_on_4 = 0.7f;
	
	/// <summary>
	/// A stored "language" pref wins. Otherwise the system language is used only if its name
	/// matches one of Localization's languages. If none matches, currentLanguage is left unchanged.
	/// </summary>
	private void set_language()
	{
		string last_language = PlayerPrefs.GetString("language", string.Empty);
		if (last_language == string.Empty)
		{
			for (int i=0; i<Localization.instance.languages.Length; i++)
			{
				if (Localization.instance.languages[i].name == Application.systemLanguage.ToString())
				{
					Localization.instance.currentLanguage = Application.systemLanguage.ToString();
				}
			}
		}
		else
		{
			Localization.instance.currentLanguage = last_language;
		}
	}
	
	void Start()
	{
		//pass game settings to globals
		globals.jukeboxes_complain = jukeboxesComplain;
        globals.using_test_buttons = using_test_buttons;
        IAP_handler.testing_IAP = testing_IAP;
		
		// The instance is flagged as the stinger jukebox and kept across scene loads by
		// DontDestroyOnLoad, so the reference kept in globals stays valid after this scene is
		// left.
		sfx_jukebox_behavior stinger_jukebox = Instantiate(stinger_jukebox_prefab) as sfx_jukebox_behavior;
		stinger_jukebox.name = "stinger jukebox";
		stinger_jukebox.stinger_jukebox = true;
		DontDestroyOnLoad(stinger_jukebox);
		globals.stinger_jukebox = stinger_jukebox;
		
		//initialize platform-specific shtuffs
		if (globals.platform == platform_enum.android_generic)
		{
			// The platform is rewritten before the managers are created, so later platform checks
			// see android_amazon instead of android_generic.
			globals.platform = platform_enum.android_amazon;
			Instantiate(amazonIAP_manager_prefab);
			Instantiate(gamecircle_manager_prefab);
			gamecenter_handler.initialize();
			
			if (globals.device_model == "WFJWI")
			{
				Screen.orientation = ScreenOrientation.LandscapeLeft;
			}
		}
		else if (globals.platform == platform_enum.android_play)
		{
			// A device counts as low-end with under 1000 MB of memory and fewer than 2 cores; for
			// example, 768 MB with 1 core qualifies, but 768 MB with 2 cores does not.
			if (SystemInfo.systemMemorySize < 1000 && SystemInfo.processorCount < 2)
			{
                globals.iphone4 = true;
				globals.crosspad_on_4 = crosspad_on_4;
				globals.FULL_TIMESCALE = timescale_on_4;
				Debug.Log("low-end device detected. Using reduced assets.");
			}
		}
		
		globals.init_store_items();
        globals.init_goal_data();
        globals.init_mutes();
		
        globals.mission = mission;
        globals.tutorial_scene = tutorial_scene;
		
		rate_me_handler.initialize(5, 3);
		
        IAP_handler.initialize();
        metrics.testing = testing_metrics;
        metrics.start_session();
		
		zalrizo_tos_handler.initialize();
		
		set_language();
		
		// This runs after the platform checks, so the flag forces the same reduced settings on any
		// platform.
		if (test_as_iphone4)
		{
			globals.iphone4 = true;
			globals.crosspad_on_4 = crosspad_on_4;
			globals.FULL_TIMESCALE = timescale_on_4;
		}
		
		// Called only after every branch that can lower FULL_TIMESCALE.
		globals.full_timescale(true);
		
		Debug.Log("system memory = " + SystemInfo.systemMemorySize + "\ndevice model = " + SystemInfo.deviceModel);
	}
}
