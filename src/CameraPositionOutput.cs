/*
 * Logs the frame number, the local position and the right, up and forward axes to ten decimals
 * each frame, after every Update call has run.
 */
using UnityEngine;

public class CameraPositionOutput : MonoBehaviour {
	// Use this for initialization
	void Start () {

	}
	
	void LateUpdate () {
		Debug.Log( string.Format("cameraData: frame: {4} pos: {0} right: {1} up: {2} forward: {3}" , transform.localPosition.ToString("F10"), transform.right.ToString("F10"), transform.up.ToString("F10"), transform.forward.ToString("F10"), Time.frameCount) );
	}
}
