/*
 * Shield subtype; its Awake only calls Shield's, adding no behavior.
 */
using UnityEngine;

public class Square : Shield
{
    protected override void Awake()
    {
        base.Awake();
    }
}
