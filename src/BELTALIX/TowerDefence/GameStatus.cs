/*
 * Game phases numbered from zero, with TitleScreen at 0 as the default value.
 */
namespace BELTALIX.TowerDefence
{
	public enum GameStatus
	{
		TitleScreen,
		GameOver,
		Playing,
		ShowScores,
	}
}
