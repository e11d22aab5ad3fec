/*
 * Draws a red wire sphere of this radius around the object when it is selected in the editor.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Game/NoPlacementZone")]
public class NoPlacementZone : MonoBehaviour
{
    public float radius;

    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position, radius);
    }
}
