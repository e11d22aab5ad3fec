/*
 * Inert player unit that is not a troop, ignores hits and dies without any effect or removal.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Scripts/Units/DummyPlayer")]
public class DummyUnit : PlayerUnit
{
	

    public override bool isTroop()
    {
        return false;
    }
    protected override void OnHit()
    {
    }

    public override IEnumerator Die()
    {
        yield break;
    }
}
