using UnityEngine;

namespace AnimationOrTween
{
	/// <summary>
	/// Determines how an object acts when it gets disabled by a UI animation.
	/// </summary>

	public enum DisableCondition
	{
		/// <summary>
		/// Uses the same sign as Direction: -1 disables after playing in reverse and 1 after
		/// playing forward.
		/// </summary>
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}
}
