/*
 * Base for test spawners: Start calls Spawn, which runs the subclass's SpawnUnits coroutine, and
 * the context menu entry runs it again. GetPos returns a ground point within ±50 units of this
 * object in x and z.
 */
using System.Collections;
using UnityEngine;

public abstract class UnitTest:MonoBehaviour
{

    public GameObject prefab;
    public int spawnsCounter = 10;
    private float radius = 50;

    protected void Start()
    {
        Spawn();
    }

    /// <summary>
    /// utility method to spawn context menu
    /// </summary>
    [ContextMenu("Respawn units")]
    public void Spawn()
    {
        StartCoroutine(SpawnUnits());
    }

    protected abstract IEnumerator SpawnUnits();

    protected Vector3 GetPos()
    {
        float r1 = UnityEngine.Random.Range(-radius, radius);
        float r2 = UnityEngine.Random.Range(-radius, radius); 
        return new Vector3(transform.position.x +r1, 0, transform.position.z +r2);
    }

}
