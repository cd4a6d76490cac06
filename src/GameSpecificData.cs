/*
 * Holds per-level enemy spawn tables and turns them into a shuffled bag of burst rows. InitLevel
 * must run for a level before GetNPCForLevel draws from it. Each draw reuses a pooled NPC of the
 * same type and level when one exists, and otherwise asks GameData for a new one.
 */
using UnityEngine;
using System.Collections.Generic;
using URandom;

public class GameSpecificData : MonoBehaviour {

	public static GameSpecificData instance;

	public bool isLevelDataExpanded;
	public List<LevelData> levelData;
	private ShuffleBagCollection<int[]> bag;
	private int[][] shuffleBag;
	private UnityRandom urand;

	void Awake()
	{
		instance 	= this;
		urand		= new UnityRandom();
	}

	public void InitLevel(int currentLevel, out int enemiesBurstCount)
	{
		enemiesBurstCount			= 0;
		int c						= levelData[currentLevel].enemies.Count;
		for (int e = 0; e < c; ++e)
		{
			enemiesBurstCount 		= enemiesBurstCount + levelData[currentLevel].enemies[e].burstTimes;
		}
		// Makes one row per burst time: enemies with burstTimes 2 and 3 give rows 0-1 for the
		// first and rows 2-4 for the second, five rows in total before shuffling.
		shuffleBag					= new int[enemiesBurstCount][];
		int startFrom = 0, end = 0;
		for (int e = 0; e < c; ++e)
		{
			end						+= levelData[currentLevel].enemies[e].burstTimes;
			while (startFrom < end)
			{
				// Row layout read by GameManager: type, level, burst count, angle count, delay in
				// milliseconds, burst animation.
				shuffleBag[startFrom]		= new int[6];
				shuffleBag[startFrom][0]				= (int)levelData[currentLevel].enemies[e].enemy;
				shuffleBag[startFrom][1]				= levelData[currentLevel].enemies[e].level;
				shuffleBag[startFrom][2]				= levelData[currentLevel].enemies[e].burstCount;
				shuffleBag[startFrom][3]				= levelData[currentLevel].enemies[e].burstFigureAngleCount;
				shuffleBag[startFrom][4]				= levelData[currentLevel].enemies[e].delayTillNextBurst;
				shuffleBag[startFrom][5]				= (int)levelData[currentLevel].enemies[e].animation;
				startFrom++;
			}
		}
		bag = urand.ShuffleBag(shuffleBag);
	}
	
	public NPC GetNPCForLevel(int currentLevel, out int[] enemyData)
	{
		var bagItem					= bag.Next();
		enemyData					= bagItem;
		kNPCID enemyType			= (kNPCID)bagItem[0];
		int level					= bagItem[1];
		// Pooled NPCs must match both type and level.
		var unusedNpc				= ObjectFactory.instance.unusedNPC.Find(x => x.type == enemyType && x.level == level);
		if (unusedNpc != null)
		{
			unusedNpc.gameObject.SetActive(true);
			// A pooled NPC was pooled at zero health; it comes back with its base stats.
			unusedNpc.stats = (float[])unusedNpc.baseStats.Clone();
			ObjectFactory.instance.unusedNPC.Remove(unusedNpc);
			return unusedNpc;
		}
		return GameData.instance.GetNPCByType(enemyType, level);
	}
	
	/// <summary>
	/// Serializable, so levels and their enemies can be edited in the Unity inspector.
	/// </summary>
	[System.Serializable]
	public class LevelData
	{
		public bool	isOpen;
		public List<Enemy> enemies;
		
		[System.Serializable]
		public class Enemy
		{
			public bool isOpen;
			public kNPCID enemy;
			public int level;
			public int burstCount;
			public int burstTimes;
			public int burstFigureAngleCount;
			public int delayTillNextBurst;
			public kBurstAnimation animation;
		}
	}
}
