/*
 * Lays out one tab background side by side by its index and fits a box collider to it; tab 0
 * becomes the selected tab, and clicks go to OpenTabWithIndex.
 */
using UnityEngine;

public class InventoryTab : MonoBehaviour
{
    public UISprite background;
    private BoxCollider bCol;

    [HideInInspector]
    public int index;

    public void Init(int tab)
    {
        index = tab;

        if (index == 0)
        {
            InventorySystem.instance.SelectTab(this);
        }

        // Example: a background x scale of 400 on tab 2 gives x = 800.
        background.transform.localPosition = new Vector3(background.transform.localScale.x * tab, background.transform.localPosition.y, background.transform.localPosition.z);
        bCol = (BoxCollider)collider;
        bCol.center = background.transform.localPosition;
        bCol.size = background.transform.localScale;
    }

    private void OnClick()
    {
        InventorySystem.instance.OpenTabWithIndex(index);
    }

}
