using UnityEngine;

namespace AnimationOrTween
{
	/// <summary>
	/// When to trigger a tween: when clicked on, when a mouse hovers a collider, or when a mouse is pressed on a collider.
	/// </summary>
	
	public enum Trigger
	{
		OnClick,
		OnHover,
		OnPress,
		/// <summary>
		/// The True and False forms fire on only one state of the event, while OnHover and OnPress
		/// fire on both.
		/// </summary>
		OnHoverTrue,
		OnHoverFalse,
		OnPressTrue,
		OnPressFalse,
		OnActivate,
		OnActivateTrue,
		OnActivateFalse,
		OnDoubleClick,
		OnSelect,
		OnSelectTrue,
		OnSelectFalse,
	}
}
