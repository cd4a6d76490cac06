/*
 * Tracks which item code each equipment slot holds, keeps a per-stat total of everything equipped,
 * and saves the slot contents through GameState. Awake registers the static instance and restores
 * saved equipment. Each saved code goes through AddItemToSlot, which recomputes stats and, when an
 * InventorySystem instance already exists, places an item visual in the slot's InventorySlot. Add
 * and remove calls do not save, so callers follow them with SaveCurrentEquipment.
 */
using UnityEngine;

public class EquipmentController : MonoBehaviour
{
    public static EquipmentController instance;
	public EquipSlot[] slots;
    /// <summary>
    /// Indexed by kStat ordinal and rebuilt from zero by every UpdateStats call.
    /// </summary>
    public float[] totalEquippedStats;

    private static string PREFIX = "IS_";
    private static string SUFFIX = "_EQUIPPED_ITEMS";

	private void Awake()
    {
        instance = this;

        LoadCurrentEquipment();
	}

    public void UpdateStats()
    {
        // The count comes from the kStat enum, so each occupied slot's itemStats needs at least
        // that many entries or the inner loop throws. Example: two occupied slots with stat 0
        // values 3 and 5 give totalEquippedStats[0] = 8.
        int statCount = System.Enum.GetNames(typeof(kStat)).Length;

        totalEquippedStats = new float[statCount];

        foreach (EquipSlot s in slots)
        {
            if (s.isOccupied)
            {
                for (int j = 0; j < statCount; j++)
                {
                    totalEquippedStats[j] += s.itemStats[j];
                }
            }
        }

        Debug.Log("Equipment controller recalculated stats.");
    }

    public void RemoveItemFromSlot(kEquipmentSlot slotType)
    {
        foreach (EquipSlot s in slots)
        {
            if (s.slotType == slotType && s.isOccupied)
            { 
                // Only the flag is cleared; itemCode and itemStats stay, but UpdateStats and the
                // getters skip unoccupied slots.
                s.isOccupied = false;
                UpdateStats();

                if (InventorySystem.instance != null)
                {
                    // For an equipment slot this destroys the equipped item's visual and empties
                    // the UI slot.
                    InventorySystem.instance.RemoveItemWithInventorySlot(s.invSlot);
                }   
                break;
            }
        }
    }

    public void AddItemToSlot(kEquipmentSlot slotType, string itemCode)
    {
        foreach (EquipSlot s in slots)
        {

            // Takes the first slot of this type even if occupied, overwriting it;
            // SwapBetweenSelectedSlotAndEquipmentSlot removes the old item first.
            if (s.slotType == slotType)
            {
                s.isOccupied = true;
                s.itemCode = itemCode;
                s.itemStats = ObjectFactory.GetItemStats(itemCode);

                UpdateStats();

                if (InventorySystem.instance != null)
                {
                    InventorySystem.instance.AddItemToEquipmentSlot(s.invSlot, s.itemCode);
                }

                break;
            }
        }
    }

    public bool IsSlotOccupied(kEquipmentSlot slotType)
    {
        foreach (EquipSlot s in slots)
        {
            if (s.slotType == slotType && s.isOccupied)
            {
                return true;
            }
        }

        return false;
    }

    public string GetItemCodeForSlot(kEquipmentSlot slotType)
    {
        foreach (EquipSlot s in slots)
        {
            if (s.slotType == slotType && s.isOccupied)
            {
                return s.itemCode;
            }
        }

        // An empty string means no occupied slot of that type, which the swap code tests for.
        return string.Empty;
    }

    public InventorySlot GetInventorySlotForSlot(kEquipmentSlot slotType)
    {
        foreach (EquipSlot s in slots)
        {
            if (s.slotType == slotType && s.isOccupied)
            {
                return s.invSlot;
            }
        }

        return null;
    }

    public void SaveCurrentEquipment()
    {
        string[] itemCodes = new string[slots.Length];

        for (int i = 0; i < slots.Length; i++)
        {
            if (slots[i].isOccupied)
            {
                // One code per slot in slots order, with empty strings for free slots.
                itemCodes[i] = slots[i].itemCode;
            }
            else
            {
                itemCodes[i] = string.Empty;
            }
        }

        GameState.instance.SaveData(PREFIX + "PLAYERNAME" + SUFFIX, itemCodes);
    }

    public void LoadCurrentEquipment()
    {
        string[] itemCodes;
        // Missing data loads as slots.Length empty strings, so no slot is filled.
        GameState.instance.LoadData(PREFIX + "PLAYERNAME" + SUFFIX, out itemCodes, string.Empty, slots.Length);

        // Reset slots
        foreach (EquipSlot s in slots)
        {
            s.isOccupied = false;
            s.itemCode = string.Empty;
        }

        int itemCodesLength = slots.Length;
        for (int i = 0; i < itemCodesLength; i++)
        {
            if (itemCodes[i] != string.Empty)
            {
                // The target slot comes from the item's prefab, not from the saved position: the
                // first two characters of the code are parsed as an index into
                // GameData.instance.itemPrefabs, so a code starting "04" uses prefab 4.
                kEquipmentSlot slotType = GameData.instance.itemPrefabs[int.Parse((itemCodes[i].Substring(0, 2)))].GetComponent<Item>().equipmentSlot;
                AddItemToSlot(slotType, itemCodes[i]);
            }
        }
    }

    /// <summary>
    /// Per-slot record shown in the Inspector; invSlot is the UI slot that displays the equipped
    /// item.
    /// </summary>
    [System.Serializable]
    public class EquipSlot
    {
        public InventorySlot invSlot;

        [HideInInspector]
        public string itemCode;

        [HideInInspector]
        public float[] itemStats;

        public kEquipmentSlot slotType;

        [HideInInspector]
        public bool isOccupied;
    }
}
