/*
 * A label that shows one value's text; SetValue marks it unusable, so the owner takes another
 * component for the next value. Activation resets alpha to 1, and deactivation clears the text and
 * resets the label's transform.
 */
using UnityEngine;

public class HUDStaticText : HUDComponent
{
	void Awake()
	{
		type = kHUDComponentType.HUDComponentTypeStaticText;
	}

	//===========================================
	
	public override void Activate()
	{
		base.Activate();
		label.alpha = 1;
	}
	
	public override void SetValue(object val)
	{
		base.SetValue(val);

		label.text = val.ToString();
		// Prevents HUDOwner from writing a second value into this label.
		isUsable = false;
	}
	
	public override void Deactivate(bool releaseFromOwner)
	{
		base.Deactivate(releaseFromOwner);
		Reset();
	}
	
	public override void Stylize(HUDStyle style)
	{
		base.Stylize(style);
		
		if(label.fontSize != style.fontSize)
			label.fontSize = style.fontSize;
		
		if(label.color != style.fontColor)
			label.color = style.fontColor;
	}
	
	//===========================================
		
	protected virtual void Reset()
	{
		label.text = string.Empty;
		label.transform.ResetLocalTransform();
	}
	
}
