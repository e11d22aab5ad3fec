using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Feeds the unit T on this object its targets from this object's trigger collider (its range):
/// opposing, alive units entering the range are queued, and the first becomes the target. When the
/// target leaves, dies or is destroyed the next alive one in the queue follows; a target that the
/// unit cleared itself is not refilled.
/// </summary>
public class HitColliderControl<T> : MonoBehaviour where T : WorldObject, ITargetable
{
    private T unit;

    void Awake()
    {
        unit = GetComponent<T>();
        unit.targetQueue = new List<Transform>();
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.isTrigger || !IsOpposing(other.transform))
            return;
        if (!unit.targetQueue.Contains(other.transform))
            unit.targetQueue.Add(other.transform);
        if (!unit.target)
        {
            unit.target = other.transform;
            unit.SetFireTime();
        }
    }

    void OnTriggerExit(Collider other)
    {
        unit.targetQueue.Remove(other.transform);
        if (unit.target == other.transform)
            NextTarget();
    }

    void Update()
    {
        unit.targetQueue.RemoveAll(t => !IsAlive(t));
        // A null reference means the unit cleared its target itself; a destroyed or dead one is replaced.
        if (!ReferenceEquals(unit.target, null) && !IsAlive(unit.target))
            NextTarget();
    }

    private void NextTarget()
    {
        unit.target = unit.targetQueue.Count > 0 ? unit.targetQueue[0] : null;
        if (unit.target)
            unit.SetFireTime();
    }

    /// <summary>
    /// Enemies fight player units, the base included, and player units fight enemies.
    /// </summary>
    private bool IsOpposing(Transform other)
    {
        var wo = other.GetComponent<WorldObject>();
        return IsAlive(other) && (unit is EnemyUnit ? wo is PlayerUnit : wo is EnemyUnit);
    }

    private static bool IsAlive(Transform t)
    {
        var wo = t ? t.GetComponent<WorldObject>() : null;
        return wo && wo.Alive;
    }
}
