/*
 * Shield subtype that adds nothing beyond Shield's Awake.
 */
using UnityEngine;

public class Kite : Shield
{
    protected override void Awake()
    {
        base.Awake();
    }
}
