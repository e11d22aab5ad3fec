using UnityEngine;

/// <summary>
/// A straight line between two points in a tint: its own transform is placed at the middle, turned
/// along the line and stretched to its length along z, and its renderer is tinted.
/// </summary>
public class ArrowLine : MonoBehaviour
{
    private Vector3 from;
    private Vector3 to;
    private Color tint = Color.white;

    public void Draw(Vector3 from, Vector3 to, Color tint)
    {
        this.from = from;
        this.to = to;
        this.tint = tint;
        Redraw();
    }

    public void SetFrom(Vector3 from)
    {
        this.from = from;
        Redraw();
    }

    public void SetTo(Vector3 to)
    {
        this.to = to;
        Redraw();
    }

    private void Redraw()
    {
        transform.position = (from + to) / 2f;
        if (to != from)
            transform.rotation = Quaternion.LookRotation(to - from);
        transform.localScale = new Vector3(1f, 1f, Vector3.Distance(from, to));
        var lineRenderer = GetComponent<Renderer>();
        if (lineRenderer)
            lineRenderer.material.SetColor("_TintColor", tint);
    }
}
