/*
 * Sends rewards for destroyed NPCs into coin and experience accounts, and spends stat points from
 * a third account.
 */
using UnityEngine;
public class FinanceSystem : MonoBehaviour {

	public AccountingSystem experienceSystem;
	public AccountingSystem coinSystem;
	public AccountingSystem statsSystem;
	public static FinanceSystem instance;		

	/// <summary>
	/// Initialize instance
	/// </summary>
	void Start () 
	{
		// Assigned in Start, so instance stays null until this component has started.
		instance	=	this;
	}

	public void NPCDestroyed(NPC enemy)
	{
		coinSystem.ValueGained(enemy.coinValue);
		experienceSystem.ValueGained(enemy.experienceValue);
	}
	
	public bool UseStatPoint(int statPointAmount)
	{
		// Returns the account's result for the deduction.
		return statsSystem.ValueLost(statPointAmount);
	}
}
