/*
 * Shows a spawn warning through a child Projector. SetSpawning(true) is consumed on the next
 * Update, which records the start time, applies the colour set by SetColor and enables the
 * projector. For the next five seconds its far clip plane pulses between 30 and 90, and then the
 * projector is switched off.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Game/EnemySpawnPoint")]
public class EnemySpawnPoint : MonoBehaviour
{

    float spawnTime=5f;

    Color color=Color.green;

    bool spawning;
    float startTime;

    Projector lightPro;

	// Use this for initialization
	void Start ()
    {
        lightPro = GetComponentInChildren<Projector>();
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (spawning)
        {
            startTime = Time.time;
            spawning = false;

            if (lightPro)
            {
                lightPro.material.SetColor("_Color", color);
                lightPro.enabled=true;
            }
        }

        if (lightPro)
        {
            if (Time.time > startTime + spawnTime)
            {
                lightPro.enabled = false;
            }
            else
            {
                lightPro.farClipPlane = Mathf.Sin(Time.time * 5) * 30 + 60;
            }
        }

    }

    public void SetColor(Color color)
    {
        this.color = color;
    }

    public void SetSpawning(bool spawning)
    {
        this.spawning = spawning;
    }
}
