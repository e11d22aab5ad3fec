/*
 * Holds the player's cash, score and wave number; Reset zeroes score and wave and restores the
 * starting cash.
 */
namespace BELTALIX.TowerDefence
{
    public struct GamePlayer
    {
        public int Cash;
        public int Score;
        public int Wave;

        public WorldObject SelectedObject { get; set; }

        public void Reset()
        {
            Score = 0;
            Wave = 0;
            Cash = GameEventManager.START_MONEY;
        }
    }
}
