/*
 * Each frame turns the object partway toward the target, which is the main camera by default, with
 * the height difference dropped. A factor of 0 keeps the starting rotation, 1 turns the starting
 * forward onto the target direction, and 0.5 goes halfway.
 */
using UnityEngine;

public class FaceObjectByFactor : MonoBehaviour {
	public Transform target;
	public float factor;

	Quaternion initialOrientation;
	Vector3 initialForwardVector;

	// Use this for initialization
	void Start () {
		if (target == null) {
			target = Camera.main.transform;
		}
		initialOrientation = transform.rotation;
		initialForwardVector = transform.forward;
	}

	// Update is called once per frame
	void Update () {
		Vector3 dir = target.transform.position - transform.position;
		dir.y = 0;
		transform.rotation = Quaternion.Slerp(initialOrientation, Quaternion.FromToRotation( initialForwardVector, dir), factor);
	}
}
