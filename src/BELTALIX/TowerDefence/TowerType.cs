/*
 * Three unit kinds numbered 0 to 2, lined up with the three Buy entries of GUIButtons.
 */
namespace BELTALIX.TowerDefence
{
	public enum TowerType
	{
		Smilzo = 0,
		Ciccio,
		Turret,
	}
}
