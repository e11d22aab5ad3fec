using System;
using UnityEngine;

namespace BELTALIX.TowerDefence
{
    /// <summary>
    /// Gestisce gli eventi di gioco
    /// 1. inizio gioco
    /// 2. chiamata delle ondate successive
    /// 3. fine gioco con vittora o sconfitta
    /// </summary>
    public class GameEventManager
    {


        /// <summary>
        /// User "cash". use it for buy weapon and other war stuffs
        /// </summary>
        public GamePlayer Player = new GamePlayer();

        /// <summary>
        /// intervallo tra due ondate semplici in mob
        /// </summary>
        public const int SUBWAVE_DELAY = 10;
        /// <summary>
        /// intervallo tra una ondata e la successiva
        /// </summary>
        public const int WAVE_DELAY = 10;
        /// <summary>
        /// The delay between waves is clamped into [MIN_WAVE_DELAY, MAX_WAVE_DELAY].
        /// </summary>
        public const int MIN_WAVE_DELAY = 20;
        /// <summary>
        /// tempo di default
        /// </summary>
        public const int MAX_WAVE_DELAY = 80;

        public const int WAVE_PUSH_DELAY = 10;


        /// <summary>
        /// prezzo di partenza di ogni giocatore
        /// </summary>
        public const int START_MONEY = 250;

        /// <summary>
        /// Incremento del tempo tra una ondata e la successiva
        /// </summary>
        public int NextWaveLen = 1;

        /// <summary>
        /// Next wave time
        /// </summary>
        public float NextWaveTime;

        /// <summary>
        /// Status go game current field
        /// </summary>
        public GameStatus Status;

        /// <summary>
        /// For game debug purposes
        /// </summary>
        public bool OnGUI;


        /// <summary>
        /// Game Over outcome
        /// </summary>
        public GameOverStatus GameOverOutcome = GameOverStatus.Lose;

        /// <summary>
        /// Preconfigured delegate type to handle simple game events without parameters
        /// </summary>
        public delegate void GameEvent();

        /// <summary>
        /// Event delegate for game start
        /// </summary>
        public event GameEvent GameStart;

        /// <summary>
        /// Event delegate for wave change
        /// </summary>
        public event GameEvent NextWave;

        /// <summary>
        /// Delegate can handle "win" game parameter.
        /// </summary>
        /// <param name="win">if "True" the level winned</param>
        public delegate void GameEventOver(bool win = false);

        /// <summary>
        /// Event Delegate for Game Over
        /// </summary>
        public event GameEventOver GameOver;
 
        /// <summary>
        /// Counting for next wave arrival
        /// </summary>
        internal int SecondsToNextWave
        {
            // Truncated toward zero, and negative once the wave is overdue.
            get { return (int)(NextWaveTime - Time.time); }
        }

        /// <summary>
        /// reset the timer between waves
        /// </summary>
        public void ResetTimer()
        {
            // For example, NextWaveLen 1 gives 10 + 10 = 20 s and 3 gives 40 s. From 7 upward the
            // delay is capped at 80 s.
            NextWaveTime = Time.time + Mathf.Max(MIN_WAVE_DELAY, Mathf.Min(MAX_WAVE_DELAY, WAVE_DELAY + NextWaveLen * SUBWAVE_DELAY));
        }

        /// <summary>
        /// Start the game
        /// </summary>
        public void Start()
        {
            // ResetGame leaves the status at TitleScreen. Playing is set before the event, so
            // handlers see a running game.
            ResetGame();
            Status = GameStatus.Playing;
            if (GameStart != null)
            {
                GameStart();
            }
        }

        /// <summary>
        /// Ends the game
        /// </summary>
        /// <param name="win"></param>
        public void End(bool win = false)
        {
            // Only the first End while playing counts. Later calls, or calls with no listener,
            // change nothing.
            if (GameOver != null && Status == GameStatus.Playing)
            {
                if (win)
                    GameOverOutcome = GameOverStatus.Win;
                else
                    GameOverOutcome = GameOverStatus.Lose;

                // Status changes before the event fires, so handlers that call End again are
                // ignored.
                Status = GameStatus.GameOver;
                GameOver(win);
            }
        }

        /// <summary>
        /// Calls next wave and add remaining time to ph and gold score
        /// </summary>
        public void CallNextWave()
        {
            
            if (NextWave != null && Status == GameStatus.Playing)
            {
                int remaining = SecondsToNextWave;
                // Calling early pays for the seconds left. For example, 15 s left gives 150 score
                // and 30 cash.
                if (remaining > 0)
                {
                    Player.Score += remaining * 10;
                    Player.Cash += remaining * 2;
                }
                NextWave();
            }

            
        }

        public string GetWaveTime()
        {
            // Padded to at least two digits, so 7 shows as "07".
            return string.Format("{0:00}", SecondsToNextWave);
        }
        /// <summary>
        /// Reset current game
        /// </summary>
        public void ResetGame()
        {
            // Not Playing after a reset, so End and CallNextWave do nothing until Start.
            Status = GameStatus.TitleScreen;
            Player.Reset();
            NextWaveLen = 1;
            ResetTimer();
        }
    }
}
