/*
 * An enemy with the EnemyUnit behaviour, and with empty hit and death handling.
 */
using System.Collections;
using UnityEngine;
using BELTALIX.TowerDefence;

[AddComponentMenu("Scripts/Units/DummyEnemy")]
public class DummyEnemy : EnemyUnit {
    protected override void OnHit() {

    }

    public override IEnumerator Die() { yield break; }
}
