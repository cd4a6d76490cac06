/*
 * Starts a run by creating the player and running a spawn coroutine. The coroutine draws enemy
 * bursts for the current level until all of the level's bursts are used. Input from GameCore is
 * sent to the player controller, and EnemyDestroyed lowers the live count that limits spawning.
 */
using UnityEngine;
using System.Collections;

public class GameManager : MonoBehaviour 
{
	public static GameManager instance;
	private bool isGameRunning;
	private int currentLevel;
	private int enemiesAlive;
	private int enemiesCount;

	void Awake()
	{
		instance		= this;
	}

	void Start()
	{
		StartGame();
	}

	public void StartGame()
	{
		isGameRunning 	= true;
		CreatePlayer();
		StartCoroutine(_SpawnSystem());
	}

	public void AnalogInput(Vector3 input, int analogID)
	{
		switch ((kAnalogID)analogID)
		{
			case kAnalogID.Analog1:
				// Only the first analog stick moves the player; the other two are ignored.
				PlayerController.instance.Move(input);
				break;
			case kAnalogID.Analog2:
				break;
			case kAnalogID.Analog3:
				break;
		}
	}

	public void ButtonPress(int buttonAction)
	{
		switch (buttonAction) 
		{
			case (int)kGSButtonAction.Attack: 
				PlayerController.instance.Attack();
				break;
		}
	}

	public void EnemyDestroyed()
	{
		enemiesAlive--;
	}

	private void CreatePlayer()
	{
		int currentCharacter;
		GameCore.instance.GetSetting(kSettings.SettingsCurrentCharacter, out currentCharacter, 0);
		
		var player = GameData.instance.GetPlayer((kCharacterID)currentCharacter);
		
		ObjectFactory.instance.CreatePlayer(player);
	}

	private IEnumerator _SpawnSystem()
	{
		// Waits for one frame end before level data is read.
		yield return new WaitForEndOfFrame();

		GameSpecificData.instance.InitLevel(currentLevel, out enemiesCount);
		// enemiesCount counts burst entries from InitLevel; each burst drawn counts once.
		while (enemiesCount > 0)
		{
			// With 20 or more live enemies no burst is drawn; the loop waits a frame and checks
			// again.
			if (isGameRunning && enemiesAlive < 20)
			{
				int[] enemyData;
				var enemy				= GameSpecificData.instance.GetNPCForLevel(currentLevel, out enemyData);
				int enemyLevel			= enemyData[1];
				int burstCount			= enemyData[2];
				// An angle count of 0 picks a random value from burstCount up to 15.
				int burstFigureAngleCount = enemyData[3] == 0 ? Random.Range(burstCount, 16) : enemyData[3];
				int delayTillNextBurst	= enemyData[4];
				kBurstAnimation burstAnimation = (kBurstAnimation)enemyData[5];
				
				Debug.Log("[GameManager] _SpawnSystem: Trying to create: " + enemy.gameObject);
				ObjectFactory.instance.CreateEnemy(enemy, enemyLevel, burstCount, burstFigureAngleCount, burstAnimation);
				// Counts every enemy in the burst, so a burst of 4 adds 4 live enemies.
				enemiesAlive			+= burstCount;
				enemiesCount--;
				// The delay is stored in milliseconds, so 1500 waits 1.5 seconds.
				yield return new WaitForSeconds(delayTillNextBurst/1000f);
			}
			yield return new WaitForEndOfFrame();
		}
	}
}
