/*
 * Spawns the player, enemy bursts and dropped items, and handles what follows an entity's
 * destruction. Items are described by a ten-digit code decoded into five numbers that select the
 * prefab, quality, two attributes and level. Stats and display name are derived from GameData
 * tables each time from the decoded numbers, not stored in the code. Destroying an NPC adds it to
 * unusedNPC, may drop an item at its position, notifies the finance and game managers, then
 * deactivates it.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectFactory : MonoBehaviour {
	
	public static ObjectFactory instance;
	
	[HideInInspector]
	public Player player;
	[HideInInspector]
	public List<NPC> unusedNPC;

	void Awake() 
	{
		instance = this;
		unusedNPC = new List<NPC>();
	}
	
	public void CreatePlayer(GameObject playerPrefab)
	{
		GameObject character = (GameObject) Instantiate(playerPrefab, new Vector3(0,0,0), Quaternion.identity);
		player = character.GetComponent<Player>();
		player.UpdateStats();
	}
	
	/// <summary>
	/// The level and burstAnimation parameters are not read here. A scene object is moved to the
	/// first position; the rest of the burst is copied from it.
	/// </summary>
	public void CreateEnemy(NPC enemy, int level, int count, int burstFigureAngleCount, kBurstAnimation burstAnimation)
	{
		// Enemy positions come from a figure built around the origin; each Vector2 is used as x
		// and z, with height fixed at 1.
		Vector2[] figureArray = PositionFiguresGenerator.GenerateFigureForCountWithDistortionAtPoint(burstFigureAngleCount, new Vector2(10f, 10f), Vector2.zero);
		Vector2[] positionArray = PositionFiguresGenerator.GeneratePositionArrayForPositionsInFigure(count, figureArray);
		
		for (int i = 0; i < count; i++) {
			if (enemy.isSceneObject && i == 0) {
				enemy.transform.position = new Vector3(positionArray[i].x, 1f, positionArray[i].y);
			} else {
				Instantiate(enemy.gameObject, new Vector3(positionArray[i].x, 1f, positionArray[i].y), Quaternion.identity);
			}
		}
	}
	
	public void CreateItem(string itemCode, Vector3 position)
	{
		int[] decodedItem = GetDecodedItem(itemCode);
		
		GameObject item = (GameObject) Instantiate(GameData.instance.itemPrefabs[decodedItem[0]], position, Quaternion.identity);
		Item itemObject = item.GetComponent<Item>();
		
		itemObject.itemQuality = (kItemQuality)decodedItem[1];
		itemObject.itemAttributeA = (kItemAttributeA)decodedItem[2];
		itemObject.itemAttributeB = (kItemAttributeB)decodedItem[3];
		itemObject.level = decodedItem[4];
		
		itemObject.itemCode = itemCode;
		itemObject.stats = GetItemStats(decodedItem);
		itemObject.objectName = GetItemName(decodedItem);
	}
	
	/// <summary>
	/// This static variant spawns at the world origin and returns the Item, for callers that need
	/// the component instead of a world drop.
	/// </summary>
	public static Item CreateItem(string itemCode)
	{
		int[] decodedItem = GetDecodedItem(itemCode);
		
		GameObject item = (GameObject) Instantiate(GameData.instance.itemPrefabs[decodedItem[0]], Vector3.zero, Quaternion.identity);
		Item itemObject = item.GetComponent<Item>();
		
		itemObject.itemQuality = (kItemQuality)decodedItem[1];
		itemObject.itemAttributeA = (kItemAttributeA)decodedItem[2];
		itemObject.itemAttributeB = (kItemAttributeB)decodedItem[3];
		itemObject.level = decodedItem[4];
		
		itemObject.itemCode = itemCode;
		itemObject.stats = GetItemStats(decodedItem);
		itemObject.objectName = GetItemName(decodedItem);
		
		return itemObject;
	}
	
	public void NPCDestroyed(NPC enemy) 
	{
		unusedNPC.Add(enemy);
		
		string itemCode = DropSystem.instance.GenerateItemForValue(enemy.dropValue);
		
		// An empty code from the drop system means this enemy drops nothing.
		if (itemCode != string.Empty) {
			CreateItem(itemCode, enemy.transform.position);
		}
		
		FinanceSystem.instance.NPCDestroyed(enemy);
		GameManager.instance.EnemyDestroyed();
		
		// Deactivated rather than destroyed, after the drop and the notifications have used it.
		enemy.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Reads five two-digit decimal fields: "0301020405" gives prefab 3, quality 1, attribute A 2,
	/// attribute B 4, level 5. A code shorter than ten characters or containing non-digits throws.
	/// </summary>
	public static int[] GetDecodedItem(string itemCode)
	{
		int[] result = new int[5];
		
		for (int i = 0; i < 5; i++) {
			result[i] = int.Parse(itemCode.Substring(i*2,2));
		}
		
		return result;
	}
	
	public static float[] GetItemStats(string itemCode)
	{
		int[] decodedItem = GetDecodedItem(itemCode);
		return GetItemStats(decodedItem);
	}
	
	public static float[] GetItemStats(int[] decodedItem)
	{
		GameData.ItemAttribute itemAttributeA = GameData.instance.itemAttributeA[decodedItem[2]];
		GameData.ItemAttribute itemAttributeB = GameData.instance.itemAttributeB[decodedItem[3]];
		
		// Cloned so the additions and scaling below do not change the prefab's own stats array.
		float[] stats = (float[]) GameData.instance.itemPrefabs[decodedItem[0]].GetComponent<Item>().stats.Clone();

		stats[(int)itemAttributeA.stat] += itemAttributeA.ammount;
		stats[(int)itemAttributeB.stat] += itemAttributeB.ammount;
		
		int level = decodedItem[4];
		// Attribute bonuses are added before scaling, so they are multiplied too: base 10 plus 5
		// at level 2 gives 15 × 3 = 45, while level 0 leaves stats unchanged.
		for (int i = 0, statCount = System.Enum.GetNames(typeof(kStat)).Length; i < statCount; i++) {
			stats[i] = stats[i] * (level + 1);
		}
		
		return stats;
	}
	
	public static string GetItemName(string itemCode)
	{
		int[] decodedItem = GetDecodedItem(itemCode);
		return GetItemName(decodedItem);
	}
	
	public static string GetItemName(int[] decodedItem)
	{
		string baseName = GameData.instance.itemPrefabs[decodedItem[0]].GetComponent<Item>().objectName;
		GameData.ItemAttribute itemAttributeA = GameData.instance.itemAttributeA[decodedItem[2]];
		GameData.ItemAttribute itemAttributeB = GameData.instance.itemAttributeB[decodedItem[3]];
		
		// Attribute names "Swift" and "of Fire" around base "Sword" at level 2 give "Swift Sword
		// of Fire +2"; level 0 adds no suffix.
		return itemAttributeA.name + " " + baseName + " " + itemAttributeB.name + (decodedItem[4] > 0 ? " +" + decodedItem[4]: string.Empty);
	}
	
	public void ActiveObjectDestroyed(ActiveObject aObject)
	{
		// Entity types other than player and NPC are ignored.
		switch (aObject.entityType) {
			case kEntityType.EntityTypePlayer: 
				PlayerDied();
				break;
			case kEntityType.EntityTypeNPC:
				NPCDestroyed(aObject.gameObject.GetComponent<NPC>());
				break;
		}
		
	}
	
	public void PlayerDied()
	{
		Debug.Log("Player is dead!!!");
		// Enemies stop attacking once the player is not alive.
		player.isAlive = false;
		player.gameObject.SetActive(false);
	}
}
