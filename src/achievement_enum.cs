/// <summary>
/// Names the achievements reported through gamecenter_handler.report_achievement.
/// ultralink_behavior passes a progress value from 0 to 1 with each report.
/// </summary>
public enum achievement_enum
{
	rush,
	strength,
	flight,
	first_ultralink,
	total_robros,
	total_kills,
	currency,
	all_ultralinks,
	premium_upgrades,
	all_upgrades_maxed,
	total_continues,
	total_health_packs,
	total_stars,
	perfect_mission_0,
	perfect_mission_3,
	lost_grapples,
	mission_complete_0,
	mission_complete_1,
	mission_complete_2,
	mission_complete_3,
	mission_complete_4,
}
