using UnityEngine;

/// <summary>
/// Receives every statistic change from GameState. For now it only keeps a running total per
/// statistic for this run; nothing is saved.
/// </summary>
public class AchievementsSystem : MonoBehaviour {
	
	public static AchievementsSystem instance;
	
	private int[] statisticsTotals = new int[System.Enum.GetNames(typeof(kStatistics)).Length];
	
	void Awake()
	{
		instance = this;
	}
	
	/// <summary>
	/// value is the change, which can be negative when a statistic is set lower.
	/// </summary>
	public void StatisticsStatIncreased(kStatistics statistic, int value)
	{
		statisticsTotals[(int)statistic] += value;
	}
}
