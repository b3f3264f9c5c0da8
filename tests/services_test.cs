using UnityEngine;
using Xunit;

public class achievements_test : engine_test
{
	[Fact]
	public void job_25_progress_is_cached_while_the_service_is_down_and_sent_once_it_is_ready()
	{
		scenes.boot();
		Assert.False(gamecenter_handler.available);
		gamecenter_handler.report_achievement(achievement_enum.flight, 0.5f);
		gamecenter_handler.report_score("mission0", 1200);
		Assert.Equal(50, PlayerPrefs.GetInt("cached achievement flight"));
		Assert.Empty(GameCircle.achievements);
		Assert.Empty(GameCircle.scores);

		PlayerPrefs.SetInt("mission_score 0", 1200);
		globals.platform = platform_enum.android_generic;
		scenes.boot();
		Assert.True(gamecenter_handler.available);
		Assert.Equal(50f, GameCircle.achievements["com.game.flight"]);
		Assert.Equal(-1, PlayerPrefs.GetInt("cached achievement flight"));
		Assert.Contains(1200L, GameCircle.scores.Values);

		gamecenter_handler.report_achievement(achievement_enum.strength, 1f);
		Assert.Equal(100f, GameCircle.achievements["com.game.strength"]);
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
