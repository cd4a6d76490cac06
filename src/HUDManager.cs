/*
 * Keeps one pool per kHUDComponentType value, indexed by the enum's integer value, which assumes
 * the values run from 0 to count minus one. Each HUDEntry's ObjectRecycler calls back to create a
 * Recycler wrapping a new instance of that type's prefab, parented under this object.
 * GetHUDComponentAtPosition takes the next free recycler and binds it to an owner;
 * FreeHUDComponent removes it from the entry's list and hands it back to the recycler.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class HUDManager : MonoBehaviour
{
	//============================ DECLARATION BEGIN ========================
	
	public class HUDEntry
	{
		kHUDComponentType componentType;
		
		/// <summary>
		/// Recyclers created by this entry; FreeHUDComponent removes them again.
		/// </summary>
		public List<Recycler> component;
		public ObjectRecycler objectRecycler;
		
		public HUDEntry(kHUDComponentType type)
		{
			componentType = type;
			component = new List<Recycler>();
			objectRecycler = new ObjectRecycler();
			
			objectRecycler.CreateObject += HandleObjectRecyclerCreateObject;
		}

		/// <summary>
		/// Fills the ref parameter with a new Recycler whose target is a fresh component of this
		/// entry's type.
		/// </summary>
		void HandleObjectRecyclerCreateObject (ref Recycler recycler)
		{
			recycler = new Recycler();
			recycler.target = HUDManager.instance.CreateHUDComponent(componentType);
			
			component.Add(recycler);
		}
	}
	
	//============================ DECLARATION END ==========================
	
	public static HUDManager instance;
	
	public HUDEntry[] huds;
	
	/// <summary>
	/// One prefab per enum value, in enum order.
	/// </summary>
	public GameObject[] componentPrefabs = new GameObject[Enum.GetNames(typeof(kHUDComponentType)).Length];
	
	Transform t;
	
	//===========================================
	
	void Awake()
	{
		instance = this;
		t = transform;
		
		Initialize();
	}
	
	void Initialize()
	{
		int hudsCount = Enum.GetNames(typeof(kHUDComponentType)).Length;
		huds = new HUDEntry[hudsCount];
		
		for(int i = 0; i < hudsCount; i++)
			huds[i] = new HUDEntry((kHUDComponentType)i);
	}
	
	//===========================================
	
	public HUDOwner CreateHUDOwner(Vector3 position, float lifetime)
	{
		// A bare GameObject at the given world point; the owner frees its HUDs and destroys itself
		// once its lifetime runs out.
		GameObject go = new GameObject();
		go.transform.position = position;
		
		HUDOwner owner = go.AddComponent<HUDOwner>();
		owner.SetOwnerLifetime(lifetime);
		
		return owner;
	}
	
	public Recycler GetHUDComponentAtPosition(kHUDComponentType type, HUDOwner owner)
	{	
		// The recycler's next free object is positioned at the owner and activated before being
		// returned.
		Recycler recycler = huds[(int)type].objectRecycler.nextFree;	
		(recycler.target as HUDComponent).SetPosition(owner);
		
		return recycler;
	}
	
	public void FreeHUDComponent(kHUDComponentType type, Recycler rec)
	{
		huds[(int)type].component.Remove(rec);
		huds[(int)type].objectRecycler.FreeObject(rec);
	}
	
	/// <summary>
	/// Destroy is deferred to the end of the frame, and Initialize replaces every entry, so old
	/// recyclers are dropped rather than reused.
	/// </summary>
	public void CleanUp()
	{
		int count = t.childCount;
		for(int i = 0; i < count; i++)
		{
			Destroy(t.GetChild(i).gameObject);
		}
		
		Initialize();
	}
	
	//============================================

	private HUDComponent CreateHUDComponent(kHUDComponentType type)
	{
		GameObject go = Instantiate(componentPrefabs[(int)type], Vector3.zero, Quaternion.identity) as GameObject;
		go.transform.parent = t;
		
		// Copies the prefab's local transform after parenting so the new label matches the
		// prefab's layout.
		go.transform.SetLocalTransform(componentPrefabs[(int)type].transform);
		
		return go.GetComponent<HUDComponent>();
	}
	
	
}
