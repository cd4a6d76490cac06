using UnityEngine;

/// <summary>
/// Prefabs and item attributes, each array indexed by the value of its enum: items by kItemID,
/// powers by kPowerID, players by kCharacterID and NPCs by kNPCID.
/// </summary>
public class GameData : MonoBehaviour {
	
	public static GameData instance;
	
	/// <summary>
	/// ammount is added to the item stat named by stat, and name is put before (attribute A) or
	/// after (attribute B) the item's name.
	/// </summary>
	[System.Serializable]
	public class ItemAttribute
	{
		public kStat stat;
		public float ammount;
		public string name;
	}
	
	public GameObject[] itemPrefabs;
	public ItemAttribute[] itemAttributeA;
	public ItemAttribute[] itemAttributeB;
	public GameObject[] powers;
	public GameObject[] players;
	public GameObject[] npcs;
	
	void Awake()
	{
		instance = this;
	}
	
	public GameObject GetPlayer(kCharacterID character)
	{
		return players[(int)character];
	}
	
	/// <summary>
	/// Returns the prefab's own NPC, which never woke and so is not a scene object; the caller
	/// instantiates copies of it. level is not applied, so the copies keep the prefab's level.
	/// </summary>
	public NPC GetNPCByType(kNPCID type, int level)
	{
		return npcs[(int)type].GetComponent<NPC>();
	}
}
