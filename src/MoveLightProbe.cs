/// <summary>
/// The move that ActivateMoveOnTouch switches on: while enabled, the object follows the finger
/// over the ground.
/// </summary>
public class MoveLightProbe : Dragable
{
    void Awake()
    {
        canDrag = true;
    }
}
