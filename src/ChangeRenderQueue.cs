/*
 * At Start, offsets the render queue of every child renderer's material, so 2000 + 10 gives 2010.
 */
using UnityEngine;

public class ChangeRenderQueue : MonoBehaviour {

	public int renderQueueModification;

	// Use this for initialization
	void Start () {
		Renderer[] renderers = GetComponentsInChildren<Renderer>();
		foreach (var rend in renderers) {
			rend.material.renderQueue += renderQueueModification;
		}
	}	
}
