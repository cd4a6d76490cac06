/*
 * Holds the saved inventory as one flat array of item codes, split into tabs by a per-tab slot
 * count, and builds a slot grid for it. Counts and codes live in static fields that Initialize
 * loads lazily from GameState, so static methods such as TryAddItemToInventory work without an
 * instance in the scene. Start builds the tab, slot and item objects so that slots[i] matches
 * itemCodes[i]. Selection, drag-and-drop and double-clicks arrive from InventorySlot. Moves into
 * or out of equipment go through EquipmentController followed by SaveCurrentEquipment, and most
 * changes to itemCodes are saved at once.
 */
using UnityEngine;

public class InventorySystem : MonoBehaviour 
{
    public static InventorySystem instance;

    public GameObject tabPrefab;
    public GameObject slotPrefab;
    public GameObject itemPrefab;

    public GameObject inventorySelectUI;
    public GameObject equipmentSelectUI;

    /// <summary>
    /// One entry per inventory slot across all tabs, indexed the same as itemCodes; filled by
    /// InitializeTable.
    /// </summary>
    private InventorySlot[] slots;
    private InventorySlot selectedSlot;
    private InventoryTab selectedTab;
    private Transform t;

    private static string PREFIX = "IS_";
    private static string TAB_COUNT = PREFIX + "TAB_COUNT";
    private static string SLOT_COUNT = PREFIX + "SLOT_COUNT";
    private static string ITEM_CODES = PREFIX + "ITEM_CODES";

    // Defaults
    private static int DEFAULT_TAB_COUNT = 1;
    /// <summary>
    /// Starting slot count for each tab; DEFAULT_TAB_SPACE is how many slots a purchase adds,
    /// DEFAULT_SLOT_COUNT_IN_LINE the grid width.
    /// </summary>
    private static int DEFAULT_SLOT_COUNT = 12;
    private static int DEFAULT_TAB_SPACE = 6;
    private static int DEFAULT_SLOT_COUNT_IN_LINE = 6;

    /// <summary>
    /// Static, so loaded state is shared by every instance and lasts beyond a single
    /// InventorySystem object.
    /// </summary>
    private static bool initialized = false;
    private static int tabCount;
    private static int[] slotCount;
    private static string[] itemCodes;

    private void Awake()
    {
        instance = this;

        t = transform;
    }

    private void Start()
    {
        InitializeTable();
    }

    private static void Initialize()
    {
        GameState.instance.LoadData(TAB_COUNT, out tabCount, DEFAULT_TAB_COUNT);
        // Load order matters: slotCount needs tabCount for its length, and itemCodes needs the sum
        // of slot counts. Example: one tab of 12 slots gives 12 codes.
        GameState.instance.LoadData(SLOT_COUNT, out slotCount, DEFAULT_SLOT_COUNT, tabCount);
        int slotCountSum = Utils.SumIntArray(slotCount);
        GameState.instance.LoadData(ITEM_CODES, out itemCodes, string.Empty, slotCountSum);

        initialized = true;
    }

    public static bool TryAddItemToEquipment(string itemCode)
    {        
        // Looks up the item's slot type from the prefab whose index is the code's first two
        // characters, and equips only if that slot is free; the inventory array is not touched.
        kEquipmentSlot targetSlot = GameData.instance.itemPrefabs[int.Parse(itemCode.Substring(0, 2))].GetComponent<Item>().equipmentSlot;

        if (!EquipmentController.instance.IsSlotOccupied(targetSlot))
        {
            EquipmentController.instance.AddItemToSlot(targetSlot, itemCode);
            EquipmentController.instance.SaveCurrentEquipment();
            Debug.Log("Item added to equipment: " + itemCode);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Fills the first empty entry and saves at once; an inventory that is up shows it in its slot.
    /// </summary>
    public static bool TryAddItemToInventory(string itemCode)
    {
        if (!initialized)
        {
            Initialize();
        }

        var itemLength = itemCodes.Length;
        for (int i = 0; i < itemLength; i++)
        {
            // An empty string marks a free entry and the first one wins. Example: codes "A", "",
            // "B" put the new item at index 1.
            if (itemCodes[i] == string.Empty)
            {
                Debug.Log("Item added to inventory: " + itemCode);
                itemCodes[i] = itemCode;
                // With no live instance only the array and the save change; InitializeTable later
                // builds the visual from itemCodes.
                if (instance != null)
                    instance.AddItemToInventorySlot(i, itemCode);

                GameState.instance.SaveData(ITEM_CODES, itemCodes);
                return true;
            }
        }

        Debug.Log("Full inventory");
        return false;
    }

    #region Public API
    public void AddItemToInventorySlot(int index, string itemCode)
    {
        // An empty code does nothing, so the swap can pass back an empty previous equipment code.
        if (itemCode == string.Empty)
        {
            return;
        }

        itemCodes[index] = itemCode;

        GameObject item = Instantiate(itemPrefab, Vector3.zero, Quaternion.identity) as GameObject;
        // The item visual is a sibling of the slot under the same tab, placed at the slot's local
        // position.
        item.transform.parent = slots[index].transform.parent;
        item.transform.SetLocalTransform(itemPrefab.transform);
        item.transform.localPosition = slots[index].transform.localPosition;

        InventoryItem invItem = item.GetComponent<InventoryItem>();
        invItem.Init(itemCodes[index], false);

        slots[index].Init(invItem, index);

        // Save current inventory structure
        GameState.instance.SaveData(ITEM_CODES, itemCodes);
    }

    public void AddItemToEquipmentSlot(InventorySlot slot, string itemCode)
    {
        if (itemCode == string.Empty)
        {
            return;
        }

        GameObject item = Instantiate(itemPrefab, Vector3.zero, Quaternion.identity) as GameObject;
        item.transform.parent = slot.transform.parent;
        item.transform.SetLocalTransform(itemPrefab.transform);
        item.transform.localPosition = slot.transform.localPosition;

        InventoryItem invItem = item.GetComponent<InventoryItem>();
        invItem.Init(itemCode, true);

        // Index -1 marks a slot with no entry in itemCodes.
        slot.Init(invItem, -1);
    }


    /// <summary>
    /// True only when no entry is empty; an empty array counts as full.
    /// </summary>
    public bool IsInventoryFull()
    {
        int itemLength = itemCodes.Length;
        for (int i = 0; i < itemLength; i++)
        {
            if (itemCodes[i] == string.Empty)
            {
                return false;
            }
        }

        return true;
    }

    public int GetEmptyInventorySlot()
    {
        int itemLength = itemCodes.Length;
        for (int i = 0; i < itemLength; i++)
        {
            if (itemCodes[i] == string.Empty)
            {
                return i;
            }
        }

        return -1;
    }

    public void TryUnequipEquipmentSelectedSlot()
    {
        if (selectedSlot == null || !selectedSlot.isEquipmentSlot)
        {
            return;
        }

        // With no free entry the unequip is dropped and the selection stays.
        int emptyInvSlot = GetEmptyInventorySlot();
        if (emptyInvSlot == -1)
        {
            return;
        }

        string itemCode = selectedSlot.inventoryItem.code;
        // Both values are read before RemoveItemFromSlot destroys this visual.
        kEquipmentSlot itemSlot = selectedSlot.inventoryItem.item.equipmentSlot;

        EquipmentController.instance.RemoveItemFromSlot(itemSlot);
        EquipmentController.instance.SaveCurrentEquipment();

        AddItemToInventorySlot(emptyInvSlot, itemCode);

        DeselectSelected();
    }

    public void SwapBetweenSelectedSlotAndEquipmentSlot()
    {
        if (selectedSlot == null || selectedSlot.isEquipmentSlot)
        {
            return;
        }

        kEquipmentSlot targetSlot = selectedSlot.inventoryItem.item.equipmentSlot;
        // Keeps the previously equipped code, or an empty string when the slot is free, so it can
        // go into the freed inventory entry.
        string itemCodeToSwap = EquipmentController.instance.GetItemCodeForSlot(targetSlot);
        if (itemCodeToSwap != string.Empty)
        {
            EquipmentController.instance.RemoveItemFromSlot(targetSlot);
        }

        // Always equip the selected item
        EquipmentController.instance.AddItemToSlot(targetSlot, selectedSlot.inventoryItem.code);
        EquipmentController.instance.SaveCurrentEquipment();

        // Update selected slot
        RemoveInventoryItemWithIndex(selectedSlot.index);
        // selectedSlot.index survives Deactivate, so the old equipment lands in the same entry; an
        // empty code leaves the entry free.
        AddItemToInventorySlot(selectedSlot.index, itemCodeToSwap);

        DeselectSelected();
    }

    /// <summary>
    /// Exchanges positions, slot links and codes of two slots, or moves into an empty slot, and
    /// saves once. Example: dragging "A" from index 2 onto empty index 5 leaves itemCodes[2] empty
    /// and itemCodes[5] = "A".
    /// </summary>
    private void SwapBetweenInventorySlot(InventorySlot dragSlot, InventorySlot dropSlot)
    {
        InventoryItem dragItem = dragSlot.inventoryItem;
        InventoryItem dropItem = dropSlot.inventoryItem;

        int dragIndex = dragSlot.index;
        int dropIndex = dropSlot.index;

        // Drag item to drop slot
        dragSlot.inventoryItem.transform.localPosition = dropSlot.transform.localPosition;

        if (dropItem != null)
        {
            // Drop item to drag slot
            dropItem.transform.localPosition = dragSlot.transform.localPosition;
            dragSlot.Init(dropItem, dragIndex);
            itemCodes[dragIndex] = dropItem.code;
        }
        // There is nothing to drop
        else
        {
            // Deactivate clears dragSlot.inventoryItem, which is why dragItem was captured at the
            // start.
            dragSlot.Deactivate();
            itemCodes[dragIndex] = string.Empty;
        }

        dropSlot.Init(dragItem, dropIndex);
        itemCodes[dropIndex] = dragItem.code;

        GameState.instance.SaveData(ITEM_CODES, itemCodes);
    }

    public void OpenTabWithIndex(int index)
    {

    }
    #endregion Public API

    #region SelectionLogic
    private void DeselectSelected()
    {
        // Needs a current selection; restores the default sprite and hides both selection panels.
        selectedSlot.background.spriteName = "EmptySlot";
        selectedSlot = null;

        inventorySelectUI.SetActive(false);
        equipmentSelectUI.SetActive(false);
    }

    public void SelectSlot(InventorySlot slot)
    {
        if (selectedSlot != null)
        {
            selectedSlot.background.spriteName = "EmptySlot";
        }

        // Shows the selection panel that matches the slot kind after clearing the old highlight.
        if (slot.isEquipmentSlot)
        {
            inventorySelectUI.SetActive(false);
            equipmentSelectUI.SetActive(true);
        }
        else
        {
            inventorySelectUI.SetActive(true);
            equipmentSelectUI.SetActive(false);
        }

        selectedSlot = slot;
        selectedSlot.background.spriteName = "SelectedSlot";
    }

    public void SelectTab(InventoryTab tab)
    {
        selectedTab = tab;
    }

	public void RemoveSelected()
	{
        if (selectedSlot != null)
        {
            // Equipment removal goes through EquipmentController so its slot state and save stay
            // in step; inventory slots are cleared by index.
            if (selectedSlot.isEquipmentSlot)
            {
                EquipmentController.instance.RemoveItemFromSlot(selectedSlot.inventoryItem.item.equipmentSlot);
                EquipmentController.instance.SaveCurrentEquipment();
            }
            else
            {
                RemoveInventoryItemWithIndex(selectedSlot.index);
            }
        }

		DeselectSelected();
	}

    public void RemoveItemWithInventorySlot(InventorySlot slot)
    {
        if (slot.isEquipmentSlot)
        {
            Destroy(slot.inventoryItem.gameObject);
            slot.Deactivate();
        }
        else
        {
            RemoveInventoryItemWithIndex(slot.index);
        }
    }

    public void RemoveInventoryItemWithIndex(int index)
    {
        var itemLength = itemCodes.Length;
        for (int i = 0; i < itemLength; i++)
        {
            // InitializeTable gives slots[i] index i, so the match lands on the entry at that
            // index; the slot must hold an item.
            if (slots[i].index == index)
            {
                Debug.Log("Removing item...");
                Destroy(slots[i].inventoryItem.gameObject);
                slots[i].Deactivate();

                itemCodes[i] = string.Empty;

                GameState.instance.SaveData(ITEM_CODES, itemCodes);
                break;
            }
        }
    }

    /// <summary>
    /// The parameter hides the field of the same name; OnPress already stored this same slot in the
    /// field, which the equip branch uses.
    /// </summary>
    public void DropItemOnNearestSlot(InventorySlot selectedSlot)
    {
        float closestDistance = float.MaxValue;
        InventorySlot closestSlot = null;

        // Get offset to the beginning of the tab
        int currentOffset = 0;
        // Example: slot counts 12 and 18 with tab 1 selected give offset 12 and a search over
        // indices 12 to 29.
        for (int i = 0; i < selectedTab.index; i++ )
        {
            currentOffset += slotCount[i];
        }

        // Updated range to show the current slot of the tab
        for (int i = currentOffset; i < currentOffset + slotCount[selectedTab.index]; i++)
        {
            float distance = Vector3.Distance(slots[i].transform.localPosition, selectedSlot.inventoryItem.transform.localPosition);
            if (distance < closestDistance)
            {
                closestDistance = distance;
                closestSlot = slots[i];
            }
        }

        // If the closest slot is too far away, try equip it.
        if (closestDistance > selectedSlot.background.width)
        {
            int equipmentSlotCount = EquipmentController.instance.slots.Length;
            int closestEquipSlot = 0;
            for (int i = 0; i < equipmentSlotCount; i++)
            {
                float distance = Vector3.Distance(EquipmentController.instance.slots[i].invSlot.transform.localPosition, selectedSlot.inventoryItem.transform.localPosition);
                
                if (distance < closestDistance)
                {
                    closestDistance = distance;
                    closestSlot = EquipmentController.instance.slots[i].invSlot;
                    closestEquipSlot = i;
                }
            }

            // Try to equip anyway if the item is close enough
            if (closestDistance < EquipmentController.instance.slots[closestEquipSlot].invSlot.background.width &&
                GameData.instance.itemPrefabs[int.Parse(selectedSlot.inventoryItem.code.Substring(0, 2))].GetComponent<Item>().equipmentSlot == EquipmentController.instance.slots[closestEquipSlot].slotType)
            {
                SwapBetweenSelectedSlotAndEquipmentSlot();
                return;
            }
            else
            {
                // Nothing qualifies: the item snaps back and no slot changes.
                selectedSlot.ResetDrag();
                closestSlot = null;
            }
        }

        if (closestSlot != null)
        {
            SwapBetweenInventorySlot(selectedSlot, closestSlot);
            // Selection follows the item to its new slot.
            SelectSlot(closestSlot);
        }
    }
    #endregion SelectionLogic

    /// <summary>
    /// Clears and saves the codes only; slots already built keep their visuals.
    /// </summary>
    public static void RemoveAllItems()
    {
        if (!initialized)
        {
            Initialize();
        }

        var itemLength = itemCodes.Length;
        for (int i = 0; i < itemLength; i++)
        {
            itemCodes[i] = string.Empty;
        }

        GameState.instance.SaveData(ITEM_CODES, itemCodes);
    }

    public void PurchaseNewTab()
    {
        if (!initialized)
        {
            Initialize();
        }

        tabCount++;
        // Only the count is raised and saved here; the slot counts and item codes keep their
        // loaded lengths.
        GameState.instance.SaveData(TAB_COUNT, tabCount);
    }

    public void PurchaseSpaceForTab(int tabIndex)
    { 
        if (!initialized)
        {
            Initialize();
        }

        // Example: a tab of 12 slots grows to 18 in memory and in the save.
        slotCount[tabIndex] += DEFAULT_TAB_SPACE;
        GameState.instance.SaveData(SLOT_COUNT, slotCount);
    }

    #region Init
    private void InitializeTable()
    {
        if (!initialized)
        {
            Initialize();
        }

        // Length equals the sum of all tab slot counts.
        slots = new InventorySlot[itemCodes.Length];

        // Create slots. Each slot has a corresponding entry in the inventory array
        int slotIndex = 0;
        for (int tabIndex = 0; tabIndex < tabCount; tabIndex++)
        {
            // First create a Tab (background graphic for slots)
            GameObject tab = Instantiate(tabPrefab, Vector3.zero, Quaternion.identity) as GameObject;
            tab.transform.parent = t;
            tab.transform.ResetLocalTransform();

            InventoryTab invTab = tab.GetComponent<InventoryTab>();
            invTab.Init(tabIndex);

            for (int i = 0; i < slotCount[tabIndex]; i++)
            {
                // Integer division already floors, so row = i / 6 and column = i - row * 6.
                // Example: i = 8 gives row 1, column 2, x = 2 × slot width - tab width / 2 and y =
                // slot height - tab height.
                int slotLine = Mathf.FloorToInt(i / DEFAULT_SLOT_COUNT_IN_LINE);

                GameObject slot = Instantiate(slotPrefab, Vector3.zero, Quaternion.identity) as GameObject;
                slot.transform.parent = tab.transform;
                slot.transform.SetLocalTransform(slotPrefab.transform);

                InventorySlot invSlot = slot.GetComponent<InventorySlot>();
                slot.transform.localPosition = new Vector3((i - slotLine * DEFAULT_SLOT_COUNT_IN_LINE) * invSlot.background.width - invTab.background.width /2f, slotLine * invSlot.background.height - invTab.background.height, 0);

                // Empty entries still get a slot, but Init with null leaves it deactivated.
                if (itemCodes[slotIndex] != string.Empty)
                {
                    GameObject item = Instantiate(itemPrefab, Vector3.zero, Quaternion.identity) as GameObject;
                    item.transform.parent = tab.transform;
                    item.transform.SetLocalTransform(itemPrefab.transform);
                    item.transform.localPosition = new Vector3((i - slotLine * DEFAULT_SLOT_COUNT_IN_LINE) * invSlot.background.width - invTab.background.width / 2f, slotLine * invSlot.background.height - invTab.background.height, 0);
                    
                    InventoryItem invItem = item.GetComponent<InventoryItem>();
                    invItem.Init(itemCodes[slotIndex], false);

                    invSlot.Init(invItem, slotIndex);
                }
                else
                {
                    invSlot.Init(null, slotIndex);
                }

                slots[slotIndex] = invSlot;
                // slotIndex runs across all tabs, so it stays equal to the flat itemCodes index.
                slotIndex++;
            }
        } // end foreach tab
    }
    #endregion Init
}
