/*
 * Makes one UI slot pressable, draggable and double-clickable, and forwards each gesture to
 * InventorySystem.instance. A press selects the slot. On release, a drag longer than half the
 * slot's x scale asks InventorySystem to drop the item on the nearest slot; a shorter one snaps
 * the item back. A double-click unequips from an equipment slot or equips from an inventory slot.
 */
using UnityEngine;

public class InventorySlot : MonoBehaviour
{
    public bool isEquipmentSlot = false;

    [HideInInspector]
    public InventoryItem inventoryItem;

    [HideInInspector]
    public UISprite background;

    [HideInInspector]
    public int index;

    private Vector3 dragStartPosition;
    private float dragDistance;
    private Transform t;

    private void Awake()
    {
        t = transform;
        background = GetComponent<UISprite>();

        // The collider starts off, so an empty slot takes no input until Init hands it an item.
        Deactivate();
    }

    public void Init(InventoryItem invItem, int slotIndex)
    {
        inventoryItem = invItem;
        index = slotIndex;

        if (inventoryItem != null)
        {
            Activate();
        }
        else
        {
            Deactivate();
        }
    }

    private void Activate()
    {
        collider.enabled = true;
        // The item's current position becomes the snap-back point, so the item must already sit on
        // the slot when Init runs.
        dragStartPosition = inventoryItem.transform.localPosition;
        ResetDrag();
    }

    public void Deactivate()
    {
        collider.enabled = false; 
        inventoryItem = null;
    }

    public void ResetDrag()
    {
        inventoryItem.transform.localPosition = dragStartPosition;
    }

    private void OnPress(bool isDown)
    {
        if (isDown)
        {
            dragDistance = 0f;
            InventorySystem.instance.SelectSlot(this);
        }
        else
        {
            // Example: a local x scale of 100 gives a threshold of 50, measured from the dragged
            // item to the slot's own position.
            if (dragDistance > t.localScale.x / 2f)
            { 
                InventorySystem.instance.DropItemOnNearestSlot(this);
            }
            else
            {
                ResetDrag();
            }
        }
    }

    private void OnDoubleClick()
    {
        if (isEquipmentSlot)
        { 
            InventorySystem.instance.TryUnequipEquipmentSelectedSlot();
        }
        else
        { 
            InventorySystem.instance.SwapBetweenSelectedSlotAndEquipmentSlot();
        }
    }

    private void OnDrag(Vector2 delta)
    {
        // Items in equipment slots never move, so dragDistance stays 0 and release only snaps
        // back.
        if (!isEquipmentSlot)
        {
            inventoryItem.transform.localPosition += new Vector3(delta.x, delta.y, 0f);
            dragDistance = Vector2.Distance(inventoryItem.transform.localPosition, t.localPosition);
        }        
    }

}
