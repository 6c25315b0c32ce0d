/*
 * Enums for play direction, disable and enable conditions and trigger events; Direction and
 * DisableCondition use the sign, with -1 for reverse, 1 for forward and 0 for neither.
 */
namespace AnimationOrTween
{
	public enum Direction
	{
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}

	public enum DisableCondition
	{
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}

	public enum EnableCondition
	{
		DoNothing = 0,
		EnableThenPlay = 1,
	}

	public enum Trigger
	{
		OnClick = 0,
		OnHover = 1,
		OnPress = 2,
		OnHoverTrue = 3,
		OnHoverFalse = 4,
		OnPressTrue = 5,
		OnPressFalse = 6,
		OnActivate = 7,
		OnActivateTrue = 8,
		OnActivateFalse = 9,
		OnDoubleClick = 10,
		OnSelect = 11,
		OnSelectTrue = 12,
		OnSelectFalse = 13,
	}
}
