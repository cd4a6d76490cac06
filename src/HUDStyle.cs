/*
 * Label style data; the id set at construction lets components skip applying a style they already
 * have.
 */
using UnityEngine;

public class HUDStyle
{
	public uint id;
	public Color fontColor;
	public int fontSize;
	public int emission;
	
	public HUDStyle()
	{
		id = Utils.GenerateID();
	}
}
