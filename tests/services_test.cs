/*
 * Boots the game through the scenes helper and checks what reaches the static collections on the
 * achievement, analytics, notification and terms binding classes, plus the PlayerPrefs keys
 * written along the way. Each test drives state through globals, button clicks and host frame
 * steps, then asserts that no errors were logged.
 */
using UnityEngine;
using Xunit;

public class achievements_test : engine_test
{
	[Fact]
	public void progress_is_cached_while_the_service_is_down_and_sent_once_it_is_ready()
	{
		// On the default platform the service is unavailable, so reports go to the PlayerPrefs
		// cache, and a progress of 0.5 is cached as the percentage 50.
		scenes.boot();
		Assert.False(gamecenter_handler.available);
		gamecenter_handler.report_achievement(achievement_enum.flight, 0.5f);
		gamecenter_handler.report_score("mission0", 1200);
		Assert.Equal(50, PlayerPrefs.GetInt("cached achievement flight"));
		Assert.Empty(GameCircle.achievements);
		Assert.Empty(GameCircle.scores);

		// A stored mission score and an Android platform make the second boot see the service,
		// flush the cache and send the stored score.
		PlayerPrefs.SetInt("mission_score 0", 1200);
		globals.platform = platform_enum.android_generic;
		scenes.boot();
		Assert.True(gamecenter_handler.available);
		Assert.Equal(50f, GameCircle.achievements["com.game.flight"]);
		// A sent cache entry is set to -1 so it is not sent again.
		Assert.Equal(-1, PlayerPrefs.GetInt("cached achievement flight"));
		Assert.Contains(1200L, GameCircle.scores.Values);

		globals.set_current_mission(0);
		globals.mission_score = 1500;
		globals.save_mission_score();
		// The expected value is 2 of 12 stars as a percentage, about 16.667, compared to three
		// decimal places.
		Assert.Equal(2f / 12f * 100f, GameCircle.achievements["com.game.total_stars"], 3);
		gamecenter_handler.report_achievement(achievement_enum.strength, 1f);
		Assert.Equal(100f, GameCircle.achievements["com.game.strength"]);
		// After clearing, a second report at 100 sends nothing, so a finished achievement is not
		// reported again.
		GameCircle.achievements.Clear();
		gamecenter_handler.report_achievement(achievement_enum.strength, 1f);
		Assert.Empty(GameCircle.achievements);

		main_menu_behavior m = scenes.main_menu();
		host.frames(2);
		scenes.click(m.achievements_button);
		host.frame();
		scenes.click(m.leaderboards_button);
		host.frame();
		Assert.Equal(1, GameCircle.achievement_overlays);
		Assert.Equal(1, GameCircle.leaderboard_overlays);
		no_errors();
	}
}

public class analytics_test : engine_test
{
	/// <summary>
	/// Returns the fields of the most recent event with that name; with no such event the Value is
	/// null and indexing it in the caller throws.
	/// </summary>
	static System.Collections.Generic.Dictionary<string, string> find(string name)
	{
		return KontagentBinding.events.FindLast(e => e.Key == name).Value;
	}

	[Fact]
	public void sessions_menu_runs_and_purchases_reach_analytics_with_their_values()
	{
		scenes.boot();
		Assert.Equal("start YOUR_KONTAGENT_API_KEY test", Assert.Single(KontagentBinding.sessions));
		Assert.Equal("v1_0", KontagentBinding.device_information["v_maj"]);
		GameObject manager = GameObject.Find("Metrics Manager");
		// Losing focus stops the session and regaining it starts another, so total sessions counts
		// the boot plus the refocus as 2.
		manager.SendMessage("OnApplicationFocus", false);
		manager.SendMessage("OnApplicationFocus", true);
		Assert.Equal(new[] { "start YOUR_KONTAGENT_API_KEY test", "stop", "start YOUR_KONTAGENT_API_KEY test" }, KontagentBinding.sessions);
		Assert.Equal(2, PlayerPrefs.GetInt("total sessions"));

		main_menu_behavior m = scenes.main_menu();
		host.frames(2);
		scenes.click(m.mission_button);
		host.frame();
		Assert.Equal("menu", find("mission_enter")["st1"]);

		globals.set_current_mission(0);
		host.load(() => scenes.build<mission_init_behavior>("init"));
		host.frame();
		Assert.Equal("progression", find("first_mission_started")["st1"]);
		globals.mission_score = 1234;
		metrics.report_run("victory");
		Assert.Equal("1234", find("victory")["v"]);
		Assert.Equal("run_results", find("victory")["st2"]);
		Assert.Equal("1", find("total_runs_this_mission")["v"]);
		metrics.report_premium_purchase("chips100k", 100000, true);
		// The purchase event is named by its amount, and the true flag shows up as "on sale".
		Assert.Equal("on sale", find("100000")["st3"]);
		no_errors();
	}
}

public class terms_test : engine_test
{
	[Fact]
	public void review_prompt_and_notifications_are_set_the_terms_session_follows_focus_and_about_opens_its_pages()
	{
		globals.platform = platform_enum.android_generic;
		scenes.boot();
		Assert.Equal("Rate us | Please | after 5 launches, 72 h | amazon", EtceteraAndroid.review_prompt);
		notification_handler.create_notification(1.5f, "title", "body");
		// The delay is checked as 1.5 × 3600 = 5400, so the first argument is turned into seconds.
		Assert.Equal(5400, Assert.Single(EtceteraAndroid.notifications).delay);
		notification_handler.clear();
		Assert.Empty(EtceteraAndroid.notifications);

		Assert.Equal(1, ZalrizoTermsBinding.sessions_opened);
		GameObject handler = GameObject.Find("Zalrizo TOS Handler");
		handler.SendMessage("OnApplicationFocus", false);
		Assert.Equal(1, ZalrizoTermsBinding.sessions_closed);
		handler.SendMessage("OnApplicationFocus", true);
		Assert.Equal(2, ZalrizoTermsBinding.sessions_opened);
		// Only the pending-dialog callback shows the terms; the criteria-met callback leaves the
		// count at 0.
		ZalrizoTermsBinding.fire(ZalrizoTermsBinding.AgeVerificationCallbackIdentifier.CriteriaMet, "");
		Assert.Equal(0, ZalrizoTermsBinding.terms_shown);
		ZalrizoTermsBinding.fire(ZalrizoTermsBinding.AgeVerificationCallbackIdentifier.PendingDialogDisplay, "");
		Assert.Equal(1, ZalrizoTermsBinding.terms_shown);

		ZalrizoTermsBinding.tos_url = "http://127.0.0.1/tos";
		main_menu_behavior m = scenes.main_menu();
		host.frames(2);
		scenes.click(m.about_button);
		host.frame();
		Assert.True(m.about_panel.active);
		scenes.click(m.about_panel.tos_button);
		scenes.click(m.about_panel.eula_button);
		host.frame();
		// Of the two clicks only the terms button adds a URL.
		Assert.Equal(new[] { "http://127.0.0.1/tos" }, Application.opened_urls);
		no_errors();
	}
}
