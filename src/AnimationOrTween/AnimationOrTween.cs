/*
 * Enums naming input triggers, a signed play direction, and enable or disable conditions around
 * playback.
 */
using UnityEngine;
using AnimationOrTween;

namespace AnimationOrTween
{
	public enum Trigger
	{
		OnClick,
		OnHover,
		OnPress,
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
	
	public enum Direction { Reverse = -1, Toggle = 0, Forward = 1,}
		
	public enum EnableCondition { DoNothing = 0, EnableThenPlay = 1,}
	
	/// <summary>
	/// Signs match Direction: -1 pairs with reverse, 1 with forward.
	/// </summary>
	public enum DisableCondition { DisableAfterReverse = -1, DoNotDisable = 0, DisableAfterForward = 1, }
}
