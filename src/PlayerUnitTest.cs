/*
 * Places spawnsCounter copies of the prefab through a UnitPlacer, buying and at once confirming
 * each one at a random point near this object, all in one frame.
 */
using BELTALIX.TowerDefence;
using System.Collections;
using UnityEngine;

[AddComponentMenu("Scripts/Tests/PlayerUnitTest")]
public class PlayerUnitTest : UnitTest
{

    protected override IEnumerator SpawnUnits()
    {
        UnitPlacer up = new UnitPlacer();
        for (int i = 0; i < spawnsCounter;i++ )
        {
            up.Buy(prefab, this.transform,null);
            up.Confirm(GetPos(),true);
        }
        yield return null;
    }
}
