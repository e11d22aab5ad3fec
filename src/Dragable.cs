using UnityEngine;

/// <summary>
/// While canDrag and the mouse or a touch is held, moves its object to the ground point (y = 0)
/// under the pointer.
/// </summary>
public class Dragable : MonoBehaviour
{
    public bool canDrag;

    void Update()
    {
        if (!canDrag)
            return;
        Vector3 pointer;
        if (Input.touchCount > 0)
            pointer = Input.GetTouch(0).position;
        else if (Input.GetMouseButton(0))
            pointer = Input.mousePosition;
        else
            return;
        Ray ray = Camera.main.ScreenPointToRay(pointer);
        Vector3 ground;
        if (Math3d.LineGroundIntersection(out ground, ray.origin, ray.origin + ray.direction))
            transform.position = ground;
    }
}
