/*
 * Drives a round of the tower defence game on top of GameEventManager. Start subscribes handlers
 * to the manager's start, wave and game-over events. manager.Start then resets state and raises
 * GameStart, which clears the scene and creates the player base. Update launches a wave when the
 * manager's timer runs out, ends the round when the base is destroyed or the wave counter passes
 * 20, and tracks a ten-second cooldown on manual wave calls. Each wave runs as a BufferSpawns
 * coroutine that releases formation rows ten seconds apart.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;
using BELTALIX.TowerDefence;

[AddComponentMenu("Scripts/Game/Game")]
public class Game : SingletonBehaviour<Game>
{
    public GameObject PlayerBaseObject;

    internal PlayerBaseUnit PlayerBase;

    public GameObject[] monsters;

    private GameObject[] spawnLocations;
    public int waveCounter;

    WaveGenerator waveGen;
    

    /// <summary>
    /// Initialize a manager object and initializing delegate chains
    /// </summary>
    public GameEventManager manager=new GameEventManager();

    /// <summary>
    /// Fixed formations for waves 5, 10, 15 and 20; the values index the monsters array, so that
    /// array needs at least three prefabs.
    /// </summary>
    private Wave[] specialWaves = new Wave[]{
            new Wave(){WaveFormation=new int[][]{new int[]{1}}},
            new Wave(){WaveFormation=new int[][]{new int[]{2}}},
            new Wave(){WaveFormation=new int[][]{new int[]{0,0,0,1,0,0,0},new int[]{2}}},
            new Wave(){WaveFormation=new int[][]{new int[]{0,0,1,0,0,0,1,0,0},new int[]{0,0,0,2,2,0,0,0}}},
        };

    /// <summary>
    /// istante dell'ultima chiamata di nextwave
    /// </summary>
    float nextWaveLastPushTime;
    /// <summary>
    /// Variabile di controllo per il push di nextwave
    /// </summary>
    [HideInInspector]
    public bool nextWavePushable;

    // Use this for initialization
    void Start()
    {

        if (!PlayerBaseObject)
        {
            // Spawn points are turned toward PlayerBaseObject's position just below, so a missing
            // reference stops setup here.
            throw new GameObjectNotSetException();
        }

        manager.GameStart += GameStart;
        manager.GameOver += GameOver;
        manager.NextWave += NextWave;

        spawnLocations = GameObject.FindGameObjectsWithTag("Respawn");

        foreach (GameObject t in spawnLocations)
        {
            t.transform.rotation = Quaternion.LookRotation(PlayerBaseObject.transform.position - t.transform.position);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (manager.Status == GameStatus.Playing)
        {
            if (Time.time > manager.NextWaveTime)
            {
                NextWave();
            }


            if (PlayerBase.HealthPercentage <= 0)
            {
                manager.End(false);
            }
        }


        // Once wave 20 is launched the counter reads 21, so the round ends as a win in that same
        // Update; End has no effect unless Status is Playing.
        if(waveCounter>20)
        {
            manager.End(true);
        }

        // Manual wave calls become available once more than WAVE_PUSH_DELAY (10 s) has passed
        // since the last NextWave.
        if (Time.time > nextWaveLastPushTime + GameEventManager.WAVE_PUSH_DELAY)
            nextWavePushable = true;
        else
            nextWavePushable = false;
    }

    /// <summary>
    /// Code executed to destroy objects in the scene
    /// </summary>
    /// <param name="win">level completed</param>
    private void GameOver(bool win = false)
    {
        // Mamalien spawning is switched off first, so no new aliens appear while the scene is
        // cleared.
        foreach (Mamalien item in FindObjectsOfType(typeof(Mamalien)))
        {
            item.spawnAliens = false;
        }

        foreach (WorldObject t in FindObjectsOfType(typeof(WorldObject)))
        {
            // A win removes every WorldObject outright; a loss deals 99999 damage, so each object
            // goes through its own hit handling.
            if (win)
            {
                Destroy(t.gameObject);
            }
            else
            {
                t.Hit(99999);
            }
        }
    }

    /// <summary>
    /// Setup the game and spawn the playerbase
    /// </summary>
    private void GameStart()
    {
        waveCounter = 1;
        waveGen = new WaveGenerator();
        // Sets the last push back by the full delay, so manual wave calls open up right after the
        // start.
        nextWaveLastPushTime = Time.time - GameEventManager.WAVE_PUSH_DELAY;

        // Clears the previous round through the loss path before the new base exists, so the new
        // base is not hit.
        GameOver();
        GameObject pb = (GameObject)GameObject.Instantiate(PlayerBaseObject);
        PlayerBase = pb.GetComponent<PlayerBaseUnit>();
    }

    /// <summary>
    /// Select randomly a pawnpoint for the wave, create it and set up object event stuff
    /// </summary>
    private void NextWave()
    {
        nextWaveLastPushTime = Time.time;
        // waveCounter is 0 until GameStart sets it to 1; a call before the first start only
        // updates the wave number and the timer.
        if (waveCounter > 0)
        {
            
            // Integer Random.Range excludes the maximum, so any index can be picked; at least one
            // object tagged Respawn is required.
            GameObject spot = spawnLocations[Random.Range(0, spawnLocations.Length)];

            // Special waves use red markers, and waves 15 and 20 run at every spawn point, each in
            // its own coroutine.
            if (waveCounter == 5)
            {
                spot.SendMessage("SetColor", Color.red);
                spot.SendMessage("SetSpawning", true);
                StartCoroutine(BufferSpawns(spot.transform, specialWaves[0]));
            }
            else if (waveCounter == 10)
            {
                spot.SendMessage("SetColor", Color.red);
                spot.SendMessage("SetSpawning", true);
                StartCoroutine(BufferSpawns(spot.transform, specialWaves[1]));
            }
            else if (waveCounter == 15)
            {
                foreach(GameObject s in spawnLocations){
                    s.SendMessage("SetColor", Color.red);
                    s.SendMessage("SetSpawning", true);
                    StartCoroutine(BufferSpawns(s.transform, specialWaves[2]));
                }

            }
            else if (waveCounter == 20)
            {
                foreach (GameObject s in spawnLocations)
                {
                    s.SendMessage("SetColor", Color.red);
                    s.SendMessage("SetSpawning", true);
                    StartCoroutine(BufferSpawns(s.transform, specialWaves[3]));
                }
            }
            else if (waveCounter < 20)
            {
                spot.SendMessage("SetColor", Color.green);
                spot.SendMessage("SetSpawning", true);
                StartCoroutine(BufferSpawns(spot.transform, waveGen.GetWave(waveCounter)));
            }
            else
            {
                foreach (GameObject s in spawnLocations)
                {
                    s.SendMessage("SetColor", Color.green);
                    s.SendMessage("SetSpawning", true);
                    StartCoroutine(BufferSpawns(s.transform, waveGen.GetWave(waveCounter)));
                }
            }
            
        }
        // The post-increment stores the wave just launched; Player is a struct field, so this
        // assignment updates the manager's stored copy.
        Game.Instance.manager.Player.Wave = waveCounter++;
        // The timer uses NextWaveLen, which GetWave has just updated; special waves leave the
        // previous value in place.
        Game.Instance.manager.ResetTimer();
    }

    /// <summary>
    /// ex-spawnMonsters enumerator
    /// </summary>
    /// <param name="sp"></param>
    /// <param name="w"></param>
    /// <returns></returns>
    private IEnumerator BufferSpawns(Transform sp, Wave w)
    {
        MonsterSpawnInfo[][] waveSpawns=null;
        try
        {
            // A formation that throws while it is being laid out is logged and skipped.
            waveSpawns = w.GetSpawns(sp.position);
        }
        catch (Exception ex)
        {
            Debug.Log(ex);
        }
        
        if (waveSpawns == null)
        {
            yield break;

        }

        // Waits once per wave until the enemy count drops below the cap; rows after the first are
        // not checked again.
        while (WorldObjectManager.EnemiesCount >= WorldObjectManager.MAX_MONSTERS)
        {
            yield return null;
        }

        foreach (MonsterSpawnInfo[] line in waveSpawns)
        {
            if (Game.Instance.manager.Status != GameStatus.Playing)
            {
                yield break;
            }
            foreach (MonsterSpawnInfo p in line)
            {
                // Monsters are created only while the player base exists, and each is sent toward
                // it.
                if (this.PlayerBase)
                {
                    GameObject monsterInstance = (GameObject)GameObject.Instantiate(monsters[p.Monster], p.SpawnPosition, sp.rotation);
                    monsterInstance.transform.parent = WorldObjectManager.EnemyWavesContainer;
                    monsterInstance.SendMessage("SetDestination", this.PlayerBase.transform, SendMessageOptions.DontRequireReceiver);
                }
            }

            yield return new WaitForSeconds(GameEventManager.SUBWAVE_DELAY);
        }
    }

    /// <summary>
    /// Next wave button controller
    /// </summary>
    public void CallNextWave()
    {
        // Ignored during the cooldown; otherwise the manager adds bonus score and cash for the
        // seconds left and raises NextWave, which runs NextWave here.
        if (nextWavePushable)
            manager.CallNextWave();
    }

    /// <summary>
    /// Debug cheat mode
    /// </summary>
    [ContextMenu("Cheat Mode")]
    public void CheatModeOn()
    {
        manager.Player.Cash += 12000;
        this.PlayerBase.health += 10000;
    }

    /// <summary>
    /// Stupid Shortcut for enemies murderer
    /// </summary>
    [ContextMenu("Kill enemies")]
    public void KillAll()
    {
        GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
        foreach (GameObject e in enemies)
        {
            this.StartCoroutine(e.GetComponent<EnemyUnit>().Die());
        }
    }
}
