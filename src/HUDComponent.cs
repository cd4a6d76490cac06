/*
 * Base for pooled HUD labels that follow a world point. SetPosition records the owner, activates,
 * finds both cameras on first use, then places the label once or keeps placing it by coroutine
 * according to positionRefreshRate. Activate can schedule Deactivate(true) after lifetime, which
 * asks the owner to hand every deactivated component of this type back to HUDManager.
 */
using UnityEngine;
using System.Collections;

public class HUDComponent : MonoBehaviour
{
	[HideInInspector]
	public kHUDComponentType type;
	[HideInInspector]
	public uint styleID;
	
	/// <summary>
	/// Negative places the label once, zero updates it every frame, positive waits that many
	/// seconds between updates.
	/// </summary>
	public float positionRefreshRate;
	/// <summary>
	/// Zero or less means the component never deactivates itself.
	/// </summary>
	public float lifetime;
	
	private bool _activated;
	/// <summary>
	/// HUDOwner reuses a component for a new value only while this is true.
	/// </summary>
	[HideInInspector]
	public bool isUsable = true;

	//===========================================
	
	public UILabel label;
	
	//ENGINE
	public HUDOwner owner;
	
	/// <summary>
	/// worldCamera renders the owner's layer and nguiCamera this label's layer; CalculatePosition
	/// maps between them.
	/// </summary>
	Camera worldCamera;
	Camera nguiCamera;
	
	bool initialized;
	
	Transform t;
	
	//===========================================
	
	[HideInInspector]
	public bool activated
	{
		get{ return _activated; }
		set{ _activated = value; }
	}
	
	//===========================================
	
	public virtual void SetValue(object val)
	{
	}
	
	//===========================================

	public virtual void Activate()
	{
		activated = true;
		isUsable = true;
		
		if(lifetime > 0)
			StartCoroutine( _CalculateLifetime() );
	}
	
	public virtual void Deactivate(bool releaseFromOwner)
	{
		activated = false;
		isUsable = false;
		// A label back in the pool keeps no timer or animation of its last use.
		StopAllCoroutines();
		
		// HUDOwner passes false when it frees all its components itself.
		if(releaseFromOwner)
			owner.FreeDeactivatedHUDOfType(type);
	}
	
	//===========================================
	
	public virtual void Stylize(HUDStyle style)
	{
		styleID = style.id;
		return;
	}
	
	/// <summary>
	/// Copies only font size and color; the new style carries its own id.
	/// </summary>
	public virtual HUDStyle GetCurrentStyle()
	{
		HUDStyle style = new HUDStyle();
		
		style.fontSize = label.fontSize;
		style.fontColor = label.color;
		
		return style;
	}
	
	//===========================================
	
	void Initialize()
	{
		t = transform;
		worldCamera = NGUITools.FindCameraForLayer(owner.gameObject.layer);
		nguiCamera = NGUITools.FindCameraForLayer(t.gameObject.layer);
		
		initialized = true;
	}
	
	public void SetPosition(HUDOwner hudOwner)
	{
		// The owner is stored first because Initialize looks up the world camera from its layer.
		owner = hudOwner;
		this.Activate();
		
		if(initialized == false)
			Initialize();
		
		if(positionRefreshRate < 0)
		{
			if(activated)
				CalculatePosition();
			
			return;
		}
		else if(positionRefreshRate == 0)
			StartCoroutine( _UpdatePosition() );
		else
			StartCoroutine( _UpdatePositionWithRefreshRate() );
	}
	
	//===========================================
	
	IEnumerator _CalculateLifetime()
	{
		yield return new WaitForSeconds(lifetime);
		Deactivate(true);
	}
	
	void CalculatePosition()
	{
		// Projects the owner's point into viewport space, then into the NGUI camera's world space,
		// keeping the label's own z.
		Vector3 pos = worldCamera.WorldToViewportPoint(owner.hudPosition.position);
		pos = nguiCamera.ViewportToWorldPoint(pos);
		
		t.position = new Vector3(pos.x, pos.y, t.position.z);
	}
	
	IEnumerator _UpdatePosition()
	{
		// Stops at the next check after deactivation; Deactivate also stops all coroutines.
		while(_activated)
		{
			CalculatePosition();
			
			yield return new WaitForEndOfFrame();
		}
	}
	
	IEnumerator _UpdatePositionWithRefreshRate()
	{
		while(_activated)
		{
			CalculatePosition();
			
			yield return new WaitForSeconds(positionRefreshRate);
		}
	}
}
