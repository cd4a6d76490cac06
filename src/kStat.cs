/*
 * Lists twenty stat kinds as implicit integers 0 through 19, assigned in declaration order.
 */
using UnityEngine;

public enum kStat
{
	/// <summary>
	/// Value 0; reordering the members changes the integers behind them.
	/// </summary>
	StatStrenght,
	StatDextirity,
	StatVitality,
	StatMagic,
	StatMininumDamage,
	StatMaximumDamage,
	StatArmor,
	StatAttackSpeed,
	StatMoveSpeed,
	StatHealthPoints,
	StatHealthRegeneration,
	StatEnergyPoints,
	StatEnergyRegeneration,
	StatRange,
	StatCriticalHitRate,
	StatCriticalHitModifier,
	StatDodgeChance,
	StatBlockChance,
	StatBlockAmount,
	StatLuck
}
