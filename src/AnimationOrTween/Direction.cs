using UnityEngine;

namespace AnimationOrTween
{
	/// <summary>
	/// Direction to play the animation in.
	/// </summary>

	public enum Direction
	{
		/// <summary>
		/// The numbers act as a sign: -1 plays backward, 1 forward, and 0 switches.
		/// </summary>
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}
}
