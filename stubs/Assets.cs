// Stand-ins for three small assets: Detonator (explosion effect), AnimateTiledTexture
// (sprite-sheet animation) and Math3d (geometry helpers). Only the members the game calls.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Detonator : MonoBehaviour
{
	public AudioClip explosionSound;
}

/// <summary>Shows one frame of a grid of frames on the renderer's material, stepping through them.</summary>
public class AnimateTiledTexture : MonoBehaviour
{
	public delegate void VoidEvent();

	public float _framesPerSecond = 10f;
	public bool _playOnce;
	public bool _disableUponCompletion;
	public bool _enableEvents;
	protected int _index;
	protected bool _isPlaying;
	protected List<VoidEvent> _voidEventCallbackList = new List<VoidEvent>();

	protected virtual int _columns { get { return 2; } }
	protected virtual int _rows { get { return 2; } }

	void Start()
	{
		StartCoroutine(updateTiling());
	}

	public virtual IEnumerator updateTiling()
	{
		_isPlaying = true;
		while (true)
		{
			ApplyOffset();
			_index = (_index + 1) % (_rows * _columns);
			yield return new WaitForSeconds(1f / _framesPerSecond);
		}
	}

	protected void HandleCallbacks(List<VoidEvent> callbacks)
	{
		foreach (var callback in callbacks) callback();
	}

	/// <summary>Frame _index counts along the rows from the top left.</summary>
	protected void ApplyOffset()
	{
		var scale = new Vector2(1f / _columns, 1f / _rows);
		var material = GetComponent<Renderer>().material;
		material.mainTextureScale = scale;
		material.mainTextureOffset = new Vector2(_index % _columns * scale.x, 1f - (_index / _columns + 1) * scale.y);
	}
}

public static class Math3d
{
	/// <summary>Where the line from 'from' through 'through' meets the ground y = 0; false when it never does.</summary>
	public static bool LineGroundIntersection(out Vector3 intersection, Vector3 from, Vector3 through)
	{
		Vector3 direction = through - from;
		intersection = Vector3.zero;
		if (System.Math.Abs(direction.y) < 1e-6f) return false;
		float t = -from.y / direction.y;
		if (t < 0f) return false;
		intersection = from + direction * t;
		return true;
	}
}
