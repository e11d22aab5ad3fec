/*
 * Game outcome, with Win at zero and so the default value.
 */
namespace BELTALIX.TowerDefence
{
	public enum GameOverStatus
	{
		Win = 0,
		Lose,
	}
}
