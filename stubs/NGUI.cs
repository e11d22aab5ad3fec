// Stand-in for NGUI (a GUI asset): only the members that the game's scripts call.
using UnityEngine;

public static class NGUITools
{
	/// <summary>Switches the object on or off; a missing object is skipped.</summary>
	public static void SetActive(GameObject go, bool state)
	{
		if (go) go.SetActive(state);
	}
}

public class UIPanel : MonoBehaviour { }

public class UIAnchor : MonoBehaviour
{
	public enum Side { BottomLeft, Left, TopLeft, Top, TopRight, Right, BottomRight, Bottom, Center }

	public Side side = Side.Center;
}

public class UIButtonOffset : MonoBehaviour
{
	public Vector3 pressed = new Vector3(2f, -2f, 0f);
}

public class UIPanelAlpha : MonoBehaviour
{
	public float alpha = 1f;
}

/// <summary>Moves its object from one transform's pose to another's over the duration, frame by frame.</summary>
public class TweenTransform : MonoBehaviour
{
	public Transform from;
	public Transform to;
	public float duration = 1f;
	float elapsed;

	public static TweenTransform Begin(GameObject go, float duration, Transform from, Transform to)
	{
		var tween = go.GetComponent<TweenTransform>();
		if (!tween) tween = go.AddComponent<TweenTransform>();
		tween.from = from;
		tween.to = to;
		tween.duration = duration;
		tween.elapsed = 0f;
		tween.Sample(0f);
		tween.enabled = true;
		return tween;
	}

	void Sample(float t)
	{
		transform.position = Vector3.Lerp(from.position, to.position, t);
		transform.rotation = Quaternion.Slerp(from.rotation, to.rotation, t);
		transform.localScale = Vector3.Lerp(from.localScale, to.localScale, t);
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		Sample(elapsed / duration);
		if (elapsed >= duration) enabled = false;
	}
}
