/*
 * A world anchor that holds, per component type, the HUD recyclers it has taken from HUDManager.
 * SetValue fetches a component of the type, reusing the first one still usable or else taking a
 * new one from the manager, restyles it when the style id differs and passes the value. Each
 * type's slot stays null until first use and then holds a List<Recycler>. Deactivated components
 * go back to the manager through FreeDeactivatedHUDOfType, called when a component's own lifetime
 * ends or when the owner's lifetime ends and it frees everything and destroys itself.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class HUDOwner : MonoBehaviour
{
	/// <summary>
	/// Defaults to the owner's own transform when not assigned.
	/// </summary>
	public Transform hudPosition;
	
	/// <summary>
	/// Per type either null or a List&lt;Recycler&gt;; the casts below rely on that.
	/// </summary>
	object[] huds;
	/// <summary>
	/// Null until SaveStyleData is called for the type, and a null style skips restyling.
	/// </summary>
	HUDStyle[] styleData;
	
	void Awake()
	{		
		if(hudPosition == null)
			hudPosition = transform;
		
		int hudsCount = Enum.GetNames(typeof(kHUDComponentType)).Length;
		huds = new object[hudsCount];
		
		styleData = new HUDStyle[hudsCount];
	}
	
	public void SetOwnerLifetime(float lifetime)
	{
		// The callback deactivates every owned component, hands them back to the manager, then
		// destroys the owner.
		StartCoroutine( gameObject.DoAfter(
			lifetime,
			()=>
			{
				FreeAllOwnedHUDS();
				Destroy(gameObject);
			}
		) );
	}
	
	//===========================================
	
	public void SaveStyleData(kHUDComponentType type, HUDStyle style)
	{
		styleData[(int)type] = style;
	}
	
	public HUDStyle GetStyleData(kHUDComponentType type)
	{
		return styleData[(int)type];
	}
	
	//===========================================
	
	public HUDComponent SetValue(kHUDComponentType type, object val)
	{
		return SetValue(type, val,styleData[(int)type]);
	}
	
	public HUDComponent SetValue(kHUDComponentType type, object val, HUDStyle style)
	{
		HUDComponent comp = GetHUDComponent(type);
		
		// Comparing ids means the same style object is applied to a component only once.
		if(style != null && style.id != comp.styleID)
			comp.Stylize(style);
			
		comp.SetValue(val);
		
		return comp;
	}
	
	public void SetValue(HUDComponent hudComponent, object val, HUDStyle style)
	{
		if(style != null && style.id != hudComponent.styleID)
			hudComponent.Stylize(style);
		
		hudComponent.SetValue(val);
	}
	
	//============================================

	public HUDComponent GetHUDComponent(kHUDComponentType type)
	{
		Recycler rec = null;
		
		// Three cases: first use of the type creates the list, an empty list gets a new component,
		// otherwise the first usable one in list order is reused.
		if(huds[(int)type] == null)
			rec = InitializeHUD((int)type);
		else if((huds[(int)type] as List<Recycler>).Count == 0)
			rec = CreateHUD((int)type);
		else
		{
			for(int count = (huds[(int)type] as List<Recycler>).Count, i = 0; i < count; i++)
			{
				// A reusable text stays usable for usabilityTime after activation, so values sent
				// within that time add to one label; a static text turns unusable on its first
				// SetValue.
				if(((HUDComponent)(huds[(int)type] as List<Recycler>)[i].target).isUsable)
				{
					rec = (huds[(int)type] as List<Recycler>)[i];
					break;
				}
			}
			
			if(rec == null)
			rec = CreateHUD((int)type);
		}
		
		
		return (rec.target as HUDComponent);
	}
	
	//============================================
	
	void FreeAllOwnedHUDS()
	{
		for(int hudsCount = huds.Length, i = 0; i < hudsCount; i++)
		{
			if(huds[i] != null)
			{
				List<Recycler> recyclers = huds[i] as List<Recycler>;
				
				for(int count = recyclers.Count, j = 0; j < count; j++)
					(recyclers[j].target as HUDComponent).Deactivate(false);
				
				// Components were deactivated with false above, so this single pass releases them
				// all.
				FreeDeactivatedHUDOfType((kHUDComponentType)i);
			}
		}
	}
	
	public void FreeDeactivatedHUDOfType(kHUDComponentType type)
	{
		// After RemoveAt, count and i are stepped back so the element that shifted into slot i is
		// not skipped.
		for(int count = (huds[(int)type] as List<Recycler>).Count, i = 0; i < count; i++)
		{
			Recycler rec = (huds[(int)type] as List<Recycler>)[i];
			
			// Only deactivated components are released; active ones stay in the list.
			if(!((HUDComponent)rec.target).activated)
			{
				HUDManager.instance.FreeHUDComponent(type, rec);
				(huds[(int)type] as List<Recycler>).RemoveAt(i);
				count--;
				i--;
			}
		}
	}
	
	
	//============================================

	Recycler InitializeHUD(int type)
	{
		huds[type] = new List<Recycler>();
		
		return CreateHUD(type);
		
		
	}
	
	Recycler CreateHUD(int type)
	{
		// The manager activates the component and positions it at this owner before it is stored.
		Recycler newHUD = HUDManager.instance.GetHUDComponentAtPosition((kHUDComponentType)type, this);
		(huds[type] as List<Recycler>).Add(newHUD);
		
		return newHUD;
		}
}
