/*
 * Seven button identifiers numbered from 0; the first three match TowerType's values.
 */
namespace BELTALIX.TowerDefence
{
	public enum GUIButtons
	{
		BuySmilzo = 0,
		BuyCiccio,
		BuyTurret,
		Confirm,
		Cancel,
		NextWave,
		ClickToStart,
	}
}
