/*
 * Test spawner that creates spawnsCounter copies of the prefab at random points near this object,
 * parents them under the enemy container and sends each one the destination transform, all in one
 * frame.
 */
using System.Collections;
using UnityEngine;


[AddComponentMenu("Scripts/Tests/EnemyUnitTest")]
public class EnemyUnitTest : UnitTest
{
    public Transform destination;
    
    protected override IEnumerator SpawnUnits()
    {

        for (int i = 0; i < this.spawnsCounter; i++)
        {
            GameObject m = (GameObject)GameObject.Instantiate(this.prefab, GetPos(), this.transform.rotation);
            m.transform.parent = BELTALIX.TowerDefence.WorldObjectManager.EnemyWavesContainer;
            m.SendMessage("SetDestination", destination, SendMessageOptions.DontRequireReceiver);
        }

        yield return null;
    }
}
