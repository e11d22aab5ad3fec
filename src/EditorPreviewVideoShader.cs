/*
 * Runs in edit mode but only holds inspector values: two preview textures and a diffuse region
 * rectangle that defaults to the full 0 to 1 area.
 */
using UnityEngine;

[ExecuteInEditMode]
public class EditorPreviewVideoShader : MonoBehaviour {
	public Texture2D mirrorBallDiffusePreviewTexture;
	public Texture2D mirrorBallPreviewTexture;
	public float diffuseRegionX = 0.0f;
	public float diffuseRegionY = 0.0f;
	public float diffuseRegionW = 1.0f;
	public float diffuseRegionH = 1.0f;

	// Use this for initialization
	void Start () {
		
	}
	
	void Update () {

	}
}
