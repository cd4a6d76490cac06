/*
 * Names sixteen statistic kinds, numbered implicitly 0 through 15 in declaration order.
 */
using UnityEngine;

public enum kStatistics
{
	StatisticsPlayTime,
	StatisticsKills,
	StatisticsItemsFound,
	StatisticsAchievements,
	StatisticsGoldAcquired,
	StatisticsGoldOwned,
	StatisticsGoldSpent,
	StatisticsMoneyAcquired,
	StatisticsMoneyOwned,
	StatisticsMoneySpent,
	StatisticsItemsBought,
	StatisticsLevelsGained,
	StatisticsItemsSold,
	StatisticsAppLaunched,
	StatisticsLevelFinished,
	/// <summary>
	/// Value 15; adding members after it leaves earlier values unchanged.
	/// </summary>
	STatisticsSkillUp
}
