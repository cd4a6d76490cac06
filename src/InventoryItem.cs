/*
 * Builds the 3D model for an item icon from its code, parents it to this object with a fixed tilt,
 * and sets a larger offset and scale for equipment slots than for inventory slots.
 */
using UnityEngine;

public class InventoryItem : MonoBehaviour
{
    public string code;

    [HideInInspector]
    public Item item;

    public void Init(string itemCode, bool isEquippedItem)
    {
        code = itemCode;

        // Only the first call creates a model; a later call with another code changes code but
        // keeps the first model.
        if (item == null)
        {
            item = ObjectFactory.CreateItem(code);

            item.transform.parent = transform;
            item.collider.enabled = false;
            
            item.gameObject.layer = LayerMask.NameToLayer("NGUI2D");

            item.transform.localRotation = Quaternion.Euler(-35f, -90f, 0f);
        }

        if (isEquippedItem)
        {
            item.transform.localPosition = new Vector3(53f, -55f, -10f);
            item.transform.localScale = new Vector3(50f, 50f, 50f);
        }
        else
        {
            item.transform.localPosition = new Vector3(35f, -35f, -10f);
            item.transform.localScale = new Vector3(30f, 30f, 30f);
        }
    }
}
