/*
 * Turns raw damage into damage the player takes or deals. Block, dodge and critical rolls come
 * from 100-entry shuffle bags, and armour reduces damage by at most 90%. Each bag is rebuilt
 * whenever the player's matching stat differs from the cached chance.
 */
using UnityEngine;
using System.Collections;
using URandom;

public class DamageSystem : MonoBehaviour {
	public static DamageSystem instance;

	private int blockChance;
	private ShuffleBagCollection<int> blockShuffleBag;
	private int criticalChance;
	private ShuffleBagCollection<int> criticalShuffleBag;
	private int dodgeChance;
	private ShuffleBagCollection<int> dodgeShuffleBag;
	private Player player;
	private UnityRandom urand;

	void Awake () {
		instance 	= this;
	}

	/// <summary>
	/// The chances are still 0 here, so all three bags start as zeros until the first damage call
	/// reads the player's stats.
	/// </summary>
	void Start()
	{
		player	= ObjectFactory.instance.player;
		urand 	= new UnityRandom();
		GenerateShuffleBag(ref blockShuffleBag,		blockChance);
		GenerateShuffleBag(ref criticalShuffleBag,	criticalChance);
		GenerateShuffleBag(ref dodgeShuffleBag,		dodgeChance);
	}

	/// <summary>
	/// Fills 100 slots with percent ones and the rest with zeros before shuffling, so 30 yields 30
	/// ones and 70 zeros, and values of 100 or more yield all ones.
	/// </summary>
	private void GenerateShuffleBag(ref ShuffleBagCollection<int> bag, int percent)
	{
		int[] myBag = new int[100];
		for (int i = 0; i < 100; i++) 
			myBag[i] = percent > i ? 1 : 0;
		
		bag = urand.ShuffleBag(myBag);
	}

	private float ShuffleNextBlock()
	{
		return blockShuffleBag.Next();
	}
	
	private float ShuffleNextCritical()
	{
		return criticalShuffleBag.Next();
	}

	public float CalculateDamageReceived(float damage) 
	{
		float blocked = 1f;
		if (blockChance != player.GetStat(kStat.StatBlockChance))
		{
			blockChance = Mathf.RoundToInt(player.GetStat(kStat.StatBlockChance));
			GenerateShuffleBag(ref blockShuffleBag, blockChance);
		}
		if (dodgeChance != player.GetStat(kStat.StatDodgeChance))
		{
			dodgeChance = Mathf.RoundToInt(player.GetStat(kStat.StatDodgeChance));
			GenerateShuffleBag(ref dodgeShuffleBag, dodgeChance);
		}

		// A dodge returns 0 before the block bag is drawn.
		if (dodgeChance > 0)
			if (dodgeShuffleBag.Next() > 0)
				return 0f;
		
		if (blockChance > 0)
			blocked -= ShuffleNextBlock() * player.blockModifier * blocked;
		
		//Armor formulae: Based in Max Armor
		float MAX_BLOCK_PERCENT = 0.9f; //Max 90% reduction
		// Armour example: 250 armour gives 0.9 * 250 / 500 = 0.45, so 100 damage becomes 55; 500
		// or more armour reaches the 0.9 cap.
		return (damage - damage * Mathf.Min(MAX_BLOCK_PERCENT * player.GetStat(kStat.StatArmor) / 500f, MAX_BLOCK_PERCENT)) * blocked;
	}
	
	public float CalculateDamageCaused(float damage, int armor) 
	{		
		float critical 	= 1f;
		if (criticalChance != player.GetStat(kStat.StatCriticalHitRate))
		{
			criticalChance = Mathf.RoundToInt(player.GetStat(kStat.StatCriticalHitRate));
			GenerateShuffleBag(ref criticalShuffleBag, criticalChance);
		}
		
		// A critical multiplies the armour-reduced damage by criticalHitModifier.
		if (criticalChance > 0)
			if (criticalShuffleBag.Next() > 0)
				critical		= player.criticalHitModifier;
		
		//Armor formulae: Based in Max Armor
		float MAX_BLOCK_PERCENT = 0.9f; //Max 90% reduction
		// Uses the target's armour, passed in as armor.
		return (damage - damage * Mathf.Min(MAX_BLOCK_PERCENT * armor / 500f, MAX_BLOCK_PERCENT)) * critical;
	}

	private IEnumerator _DoAfter(float seconds, System.Action action)
	{
		yield return new WaitForSeconds(seconds);
			
		if (action != null) 
			action();
	}
}
