using UnityEngine;

namespace AnimationOrTween
{
	/// <summary>
	/// What happens if the tween is disabled when it's supposed to play the animation
	/// </summary>

	public enum EnableCondition
	{
		/// <summary>
		/// EnableThenPlay turns the disabled object on before the animation starts.
		/// </summary>
		DoNothing,
		EnableThenPlay,
	}
}
