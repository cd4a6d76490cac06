/*
 * Names six upgrade identifiers, implicitly valued 0 through 5 by position.
 */
using UnityEngine;

public enum kUpgradeID
{
	UpcomingShots,
	Luck,
	ExtraScore,
	ChanceOfShatter,
	BouncePrecision,
	AimTime
}
