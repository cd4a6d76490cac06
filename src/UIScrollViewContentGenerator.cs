/*
 * Fills a scroll view with prefab instances at startup: Awake caches the transform and block
 * count, then GenerateContent lays out each block as a grid of copies parented under this object.
 * Spacing accumulates from block to block.
 */
using UnityEngine;

/*
 * Demo class demonstrates generating a content for UIScrollView which is too hard to do in UI editor
 */
public class UIScrollViewContentGenerator : UIScrollView
{
    #region inspector

    public GameObject contentPrefab;
    public ContentBlock[] contentBlocks;

    #endregion

    #region protected members

    int blocksCount;
    Transform t;

    #endregion

    #region Unity lifecycle

    void Awake()
    {
        t = transform;
        // Cached once, so GenerateContent ignores later array changes, and loops zero times if
        // called before Awake.
        blocksCount = contentBlocks.Length;
        GenerateContent();
    }

    #endregion

    #region public methods
    /*
     * Pushes instances of contentPrefab in content's game object.
     */
    public void GenerateContent ()
    {
        float stepX = 0, stepY = 0;

        for (int blockIdx = 0; blockIdx < blocksCount; blockIdx++)
        {
            // Steps are running sums: with stepX 10 then 5, block 1 spaces items 15 apart, putting
            // x=2 at 30.
            stepX += contentBlocks[blockIdx].stepX;
            stepY += contentBlocks[blockIdx].stepY;

            for (int x = 0; x < contentBlocks[blockIdx].horizontalCount; x++)
            {
                for (int y = 0; y < contentBlocks[blockIdx].verticalCount; y++)
                {
                    GameObject item = Instantiate(contentPrefab) as GameObject;
                    item.transform.parent = t;
                    item.transform.ResetLocalTransform();
                    // Each block's grid starts at the local origin, with item (x, y) at step times
                    // index.
                    item.transform.localPosition = new Vector3(stepX * x, stepY * y, 0);
                }
            }
        }
    }
    #endregion

    #region Nested classes

    [System.Serializable]
    public class ContentBlock
    {
        public int horizontalCount;
        public int verticalCount;
        public float stepX;
        public float stepY;
    }

    #endregion
}
