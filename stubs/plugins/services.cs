// Service stand-ins: achievements (GameCircle), analytics (Kontagent), device services
// (EtceteraAndroid), the terms and age check (ZalrizoTermsBinding) and the expansion-file downloader
// (GooglePlayDownloader). Not rebuilt: each keeps what it was told for the host to read.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>The achievements plug-in's receiver object and its events; it stays across loads and
/// delivers the service's answers on a later frame.</summary>
public class GameCircleManager : MonoBehaviour
{
	void Awake() { DontDestroyOnLoad(gameObject); }

	void Update()
	{
		if (!GameCircle.pending_ready)
			return;
		GameCircle.pending_ready = false;
		ready();
	}

	public static event Action serviceReadyEvent;
	public static event Action<string> serviceNotReadyEvent;
	public static event Action<string> playerAliasReceivedEvent;

	internal static void ready() { if (serviceReadyEvent != null) serviceReadyEvent(); }
	public static void reset()
	{
		serviceReadyEvent = null;
		serviceNotReadyEvent = null;
		playerAliasReceivedEvent = null;
	}
}

public static class GameCircle
{
	public static int inits;
	internal static bool pending_ready;
	public static Dictionary<string, long> scores = new Dictionary<string, long>();
	public static Dictionary<string, float> achievements = new Dictionary<string, float>();
	public static int achievement_overlays;
	public static int leaderboard_overlays;

	/// <summary>Makes the service ready through serviceReadyEvent, which the manager delivers.</summary>
	public static void init(bool leaderboards_only, bool achievements_enabled, bool whispersync, bool popups)
	{
		inits++;
		pending_ready = true;
	}
	public static void submitScore(string leaderboard, long score) { scores[leaderboard] = score; }
	public static void updateAchievementProgress(string achievement, float percent) { achievements[achievement] = percent; }
	public static void showAchievementsOverlay() { achievement_overlays++; }
	public static void showLeaderboardsOverlay() { leaderboard_overlays++; }
	public static void reset()
	{
		GameCircleManager.reset();
		inits = achievement_overlays = leaderboard_overlays = 0;
		pending_ready = false;
		scores.Clear();
		achievements.Clear();
	}
}

public static class KontagentBinding
{
	public static List<string> sessions = new List<string>();
	public static Dictionary<string, string> device_information;
	public static List<KeyValuePair<string, Dictionary<string, string>>> events = new List<KeyValuePair<string, Dictionary<string, string>>>();

	public static void startSession(string api_key, bool test_mode) { sessions.Add("start " + api_key + (test_mode ? " test" : "")); }
	public static void stopSession() { sessions.Add("stop"); }
	public static void sendDeviceInformation(Dictionary<string, string> values) { device_information = new Dictionary<string, string>(values); }
	public static void customEvent(string name, Dictionary<string, string> values)
	{
		events.Add(new KeyValuePair<string, Dictionary<string, string>>(name, new Dictionary<string, string>(values)));
	}
	public static void reset()
	{
		sessions.Clear();
		device_information = null;
		events.Clear();
	}
}

public class scheduled_notification
{
	public long delay;
	public string title;
	public string text;
}

public static class EtceteraAndroid
{
	public static List<scheduled_notification> notifications = new List<scheduled_notification>();
	public static string review_prompt;

	public static void scheduleNotification(long seconds, string title, string subtitle, string text, string extra)
	{
		notifications.Add(new scheduled_notification { delay = seconds, title = title, text = text });
	}
	/// <summary>Clears every pending notification.</summary>
	public static void cancelAllNotifications() { notifications.Clear(); }
	public static void askForReview(int launches, int hours_until_prompt, int hours_between_prompts, string title, string message, bool amazon)
	{
		review_prompt = title + " | " + message + " | after " + launches + " launches, " + hours_until_prompt + " h" + (amazon ? " | amazon" : "");
	}
	public static void reset()
	{
		notifications.Clear();
		review_prompt = null;
	}
}

public static class ZalrizoTermsBinding
{
	public enum AgeVerificationCallbackIdentifier { CriteriaMet, CriteriaNotMet, PendingDialogDisplay }
	public enum ComplianceLevel { Default }

	public static Dictionary<AgeVerificationCallbackIdentifier, KeyValuePair<string, string>> callbacks = new Dictionary<AgeVerificationCallbackIdentifier, KeyValuePair<string, string>>();
	public static int sessions_opened;
	public static int sessions_closed;
	public static int terms_shown;
	/// <summary>The page addresses, as set on the stand-in; empty by default.</summary>
	public static string tos_url = "";
	public static string privacy_policy_url = "";
	public static string eula_url = "";

	public static void registerForTermsNotification(AgeVerificationCallbackIdentifier id, string object_name, string method)
	{
		callbacks[id] = new KeyValuePair<string, string>(object_name, method);
	}
	/// <summary>Host: the plug-in fires a callback, by SendMessage to the registered object.</summary>
	public static void fire(AgeVerificationCallbackIdentifier id, string message)
	{
		KeyValuePair<string, string> target;
		if (!callbacks.TryGetValue(id, out target))
			return;
		GameObject g = GameObject.Find(target.Key);
		if (g)
			g.SendMessage(target.Value, message);
	}
	public static void initialiseTermsSession(bool a, bool b, ComplianceLevel level) { sessions_opened++; }
	public static void closeTermsSession() { sessions_closed++; }
	public static void showTermsUI() { terms_shown++; }
	public static string urlForTOS() { return tos_url; }
	public static string urlForPrivacyPolicy() { return privacy_policy_url; }
	public static string urlForEULA() { return eula_url; }
	public static void reset()
	{
		callbacks.Clear();
		sessions_opened = sessions_closed = terms_shown = 0;
		tos_url = privacy_policy_url = eula_url = "";
	}
}

public static class GooglePlayDownloader
{
	/// <summary>The folder the expansion file is looked for in, as set on the stand-in.</summary>
	public static string folder = Path.GetTempPath();
	public static string package_name = "stand.in";
	public static string key;
	public static int fetches;

	public static void initialize(string public_key) { key = public_key; }
	/// <summary>
	/// Builds the path from folder and package name whatever the argument is and whether or not the
	/// file exists; Unity's downloader plug-in gives null when the argument is null or the file is
	/// missing.
	/// </summary>
	public static string GetMainOBBPath(string expansion_path) { return Path.Combine(folder, "main." + package_name + ".obb"); }
	public static bool FileExists(string path) { return path != null && File.Exists(path); }
	public static void FetchOBB() { fetches++; }
	public static void reset()
	{
		key = null;
		fetches = 0;
	}
}
