/*
 * Builds enemy waves as grids of monster indices and turns them into spawn positions.
 * WaveGenerator.GetWave sizes a wave from the wave number and fills its rows with index 0,
 * sometimes 1 or 2. It stores the row count in the game's event manager, so the timer for the next
 * wave scales with it. Wave.GetSpawns lays each row across a band in front of a spawn beacon with
 * random jitter, and Game releases the rows one after another.
 */
using System;
using UnityEngine;

namespace BELTALIX.TowerDefence
{
    internal class MonsterSpawnInfo
    {
        public Vector3 SpawnPosition;
        public int Monster;
    }

    internal class Wave
    {
        private const float spawnWidth = 200f;

        private readonly float errRange;

        /// <summary>
        /// contain offset of ground in wave, -1 for no monster
        /// </summary>
        public int[][] WaveFormation;

        public Wave()
        {
            // Half-range of the jitter on each spawn coordinate, 2·√200 ≈ 28.3 world units.
            errRange = 2f*Mathf.Sqrt(spawnWidth);
        }

        /// <summary>
        /// Every row uses the beacon's x, so rows differ only in when they are released; each row
        /// spreads its monsters evenly over 200 units of z.
        /// </summary>
        public MonsterSpawnInfo[][] GetSpawns(Vector3 spawnBeacon)
        {
            var subWaves = new MonsterSpawnInfo[WaveFormation.Length][];
            float startX = spawnBeacon.x;
            for (int i = 0; i < WaveFormation.Length; i++)
            {
                // Spacing between monsters in a row. For example, 4 monsters sit 50 apart,
                // starting at beacon.z - 100 + 50 / 2 = beacon.z - 75.
                float offset = spawnWidth / WaveFormation[i].Length;
                float startZ = spawnBeacon.z - 100f + offset / 2.0f;
                subWaves[i] = new MonsterSpawnInfo[WaveFormation[i].Length];
                for (int j = 0; j < WaveFormation[i].Length; j++)
                {
                        Vector3 pos =
                            new Vector3(
                                startX +
                                UnityEngine.Random.Range(-errRange, errRange),
                                spawnBeacon.y,
                                startZ +
                                UnityEngine.Random.Range(-errRange, errRange));
                        startZ += offset;

                    subWaves[i][j] = new MonsterSpawnInfo
                        {
                            Monster = WaveFormation[i][j],
                            SpawnPosition = pos
                        };
                }
            }
            return subWaves;
        }

        public override string ToString()
        {
            return base.ToString();

        }
    }


    /// <summary>
    /// Handle game enemy generation and progression in number and eterogeneity 
    /// </summary>
    internal class WaveGenerator
    {
        private const int MAX_WAVES = 20;
        private const int MAX_MONSTERS_PER_WAVE = 6;
        public static int CurrentWaveFactor;
        public static float MamalienChance;
        public static float FlyingAlienChance;

        public WaveGenerator()
        {
        }

        private int GetSubwaveFactor(int i)
        {
            // Grows by 8% per wave and is truncated: wave 1 gives int(2.62) = 2 rows, wave 10
            // gives int(4.24) = 4, and wave 20 gives int(7.99) = 7.
            return (int) Mathf.Min(MAX_WAVES, 1 + 1.5f*Mathf.Pow(1.08f, i));
        }


        public Wave GetWave(int waveCounter)
        {
            //Genero le line di wave count
            int n = GetSubwaveFactor(waveCounter);
            CurrentWaveFactor = n;
            Wave wave = new Wave();
            wave.WaveFormation = new int[n][];
            for (int i = 0; i < n; i++)
            {
                //Genero i subwave count per ogni line
                int m = UnityEngine.Random.Range(n, n * 2);
                wave.WaveFormation[i] = new int[m];
                // Array entries start at 0, so every slot not replaced below spawns monster index
                // 0.
                for (int j = 0; j < m; j++)
                {
                    //Setto le chance di spawn degli elementi speciali
                    MamalienChance = 0.005f * n;
                    // The shared static chances scale with the row count: n = 4 gives 2% for index
                    // 1 and 1% for index 2.
                    FlyingAlienChance = (0.005f * n) / 2;

                    // Index 1 can appear only after wave 5 and index 2 only after wave 10; the
                    // second roll happens only when the first one misses.
                    if (waveCounter > 5 && UnityEngine.Random.value < MamalienChance)
                    {
                        wave.WaveFormation[i][j] = 1;
                    }
                    else if (waveCounter > 10 && UnityEngine.Random.value < FlyingAlienChance)
                    {
                        wave.WaveFormation[i][j] = 2;
                    }
                }
            }
            // ResetTimer turns this into the wait before the next wave, 10 + 10·n seconds clamped
            // to 20–80, so n = 4 waits 50 seconds.
            Game.Instance.manager.NextWaveLen = n;
            return wave;
        }
    }
}
