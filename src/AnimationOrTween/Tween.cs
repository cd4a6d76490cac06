using UnityEngine;

namespace AnimationOrTween
{
	/// <summary>
	/// What should happen when a tween is disabled
	/// </summary>

	public enum DisableCondition
	{
		/// <summary>
		/// The sign matches Direction, so minus one pairs with Reverse and one with Forward.
		/// </summary>
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}

	/// <summary>
	/// What to do if the tween component is currently disabled?
	/// </summary>

	public enum EnableCondition
	{
		DoNothing = 0,
		EnableThenPlay = 1,
	}

	/// <summary>
	/// Tween direction
	/// </summary>

	public enum Direction
	{
		/// <summary>
		/// Toggle is zero, between the two signed directions.
		/// </summary>
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}
}
