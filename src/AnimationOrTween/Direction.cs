/*
 * Declares three option enums; Direction and DisableCondition both use -1, 0 and 1 as their
 * values.
 */
namespace AnimationOrTween
{
	public enum Direction
	{
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}

	public enum EnableCondition
	{
		DoNothing,
		EnableThenPlay,
		IgnoreDisabledState,
	}

	public enum DisableCondition
	{
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}
}
