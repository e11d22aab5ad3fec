/*
 * Signed values that mirror Direction: reverse is -1, forward +1, and no disabling is zero.
 */
namespace AnimationOrTween
{
	public enum DisableCondition
	{
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}
}
