/*
 * Test harness for frame rate. OnGUI draws a column of buttons that spawn unit prefabs at random
 * points on the ground, or a looping particle system above it, and counts each kind. Update
 * measures the frame rate over refresh intervals and keeps moving the main camera up and down.
 */
using System;
using UnityEngine;

/// <summary>
/// TEST Per capire quanto influiscono le azioni in game sul frame rate
/// per capire le soglie massime di prestazioni
/// </summary> 
[AddComponentMenu("Scripts/UI/TestGUI")]
public class TestGUI : MonoBehaviour
{
    public GameObject[] objects;
    public GameObject particles;
    public float cameraSpeed = 30;
    public float cameraMaxDistance = 100;
    public float cameraMinDistance = 10;
    /// <summary>
    /// Spawn counts for each kind, shown on the buttons.
    /// </summary>
    private int smilzo, ciccio, gatling, alien,mamalien,particlez;
    private float radius = 20;

    ////Set in inspector
    public float m_refreshTime = 0.5f;
    private int m_frameCounter;
    private float m_timeCounter;
    private float m_lastFramerate;


    void OnGUI()
    {
        GUILayout.BeginArea(new Rect(0, 0, Screen.width/5, Screen.height));
            GUILayout.Label("fps: " + m_lastFramerate);
            if (GUILayout.Button("Spawn Smilzo "+smilzo, GUILayout.MinHeight(50)))
            {
                // The buttons map to objects[0] through objects[4], so the array needs five
                // prefabs.
                SpawnUnit(0);
                smilzo++;
            }
            if (GUILayout.Button("Spawn Ciccio "+ciccio, GUILayout.MinHeight(50)))
            {
                SpawnUnit(1);
                ciccio++;
            }
            if (GUILayout.Button("Spawn Gatling "+gatling, GUILayout.MinHeight(50)))
            {
                SpawnUnit(2);
                gatling++;
            }
            if (GUILayout.Button("Spawn Alien "+alien, GUILayout.MinHeight(50)))
            {
                SpawnUnit(3);
                alien++;
            }
            if (GUILayout.Button("Spawn Mamalien " + mamalien, GUILayout.MinHeight(50)))
            {
                SpawnUnit(4);
                mamalien++;
            }
            if (GUILayout.Button("Spawn Particles " + particlez, GUILayout.MinHeight(50)))
            {
                SpawnParticles();
                particlez++;
            }
        GUILayout.EndArea();
    }
   

    /// <summary>
    /// Spawn a particle system
    /// </summary>
    private void SpawnParticles()
    {
        // Placed 20 units up with a 300° tilt about x, and set to loop so it keeps running.
        GameObject particle = (GameObject)Instantiate(this.particles, GetRandomPosition(20), Quaternion.Euler(new Vector3(300, 0, 0)));
        particle.particleSystem.loop = true;
        particle.particleSystem.Play();
    }

    private Vector3 GetRandomPosition(float y=0)
    {
        // Each coordinate lies within ±radius, a 40 by 40 square around the world origin.
        float r1 = UnityEngine.Random.Range(-radius, radius);
        float r2 = UnityEngine.Random.Range(-radius, radius); 
        return new Vector3(r1, y, r2);
    }

    private void SpawnUnit(int obj)
    {
        Instantiate(objects[obj], GetRandomPosition(), Quaternion.identity);
    }




    void Update()
    {
        // Counts frames and elapsed time until the interval reaches m_refreshTime; for example, 30
        // frames in 0.5 s gives 60 fps. The frame that computes the rate is not counted.
        if (m_timeCounter < m_refreshTime)
        {
            m_timeCounter += Time.deltaTime;
            m_frameCounter++;
        }
        else
        {
            //This code will break if you set your m_refreshTime to 0, which makes no sense.
            m_lastFramerate = m_frameCounter/m_timeCounter;
            m_frameCounter = 0;
            m_timeCounter = 0.0f;
        }

        Vector3 cameraPos = Camera.main.transform.position;
        // PingPong runs from 0 to cameraMaxDistance and back, so with the defaults the height
        // moves between 10 and 110.
        cameraPos.y = cameraMinDistance + Mathf.PingPong(Time.time * cameraSpeed, cameraMaxDistance);
        Camera.main.transform.position = cameraPos;
    }
}
