/*
 * A floating number label that adds values sent within usabilityTime of activation into one
 * running total, after which the owner stops reusing it. Activation starts the usability timer
 * plus move, scale and fade coroutines that run over lifetime; deactivation clears the total,
 * text, alpha and transform.
 */
using UnityEngine;
using System.Collections;

public class HUDReusableText : HUDComponent
{
	private	float currentValue;
	
	public float usabilityTime = 1;
	
	//===========================================
	
	void Awake()
	{
		type = kHUDComponentType.HUDComponentTypeReusableText;
	}
	
	//===========================================
	
	public override void Activate()
	{
		base.Activate();
		// Separate from lifetime: the label can stop accepting values while still visible.
		StartCoroutine( _CalculateUsabilityTime() );
		
		StartCoroutine(label.transform.LocalMoveToThroughTime(new Vector3(0, label.fontSize * 2, 0), lifetime, Easing.Linear));

		StartCoroutine(label.transform.ScaleByTypePingPong(new Vector3(1.5f, 1.5f, 1.5f), 1, 0.2f, Easing.Linear));
		StartCoroutine(label.FadeOut(lifetime, Easing.Linear));
	}
	
	public override void Deactivate(bool releaseFromOwner)
	{
		base.Deactivate(releaseFromOwner);
		Reset();
	}
	
	//===========================================
	
	public override void SetValue(object val)
	{
		base.SetValue (val);

		string text = string.Empty;
		
		// Example: SetValue(5) then SetValue(3) shows "+8"; SetValue(-2) on a fresh label shows
		// "-2"; a total of 0 shows "0" with no sign. Any other type shows its own text and leaves
		// the total unchanged.
		if(val is int)
			currentValue += (int)val;
		else if(val is float)
			currentValue += (float)val;
		else
			text = val.ToString();
		
		
		// A value whose text is empty also falls through to showing the total.
		if(text == string.Empty)
		{
			if(currentValue > 0)
				text = "+" + currentValue.ToString();
			else
				text = currentValue.ToString();
		}
			
		label.text = text;	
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
	
	private void Reset()
	{ 
		currentValue = 0;
		label.text = string.Empty;
		label.alpha = 1;
		label.transform.ResetLocalTransform();
	}
	
	//===========================================
	
	IEnumerator _CalculateUsabilityTime()
	{
		yield return new WaitForSeconds(usabilityTime);
		// Only turns reuse off; the label stays active until its lifetime ends.
		isUsable = false;
	}
}
