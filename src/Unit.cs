/*
 * Adds an Animator lookup among children on Start, plus a default LookAtTarget that turns only
 * around the vertical axis by flattening the target to the unit's own height.
 */
using UnityEngine;

public abstract class Unit : WorldObject {
	protected Animator anim;

	protected override void Start () {
        base.Start();
		// Store the Animator component
		anim = GetComponentInChildren<Animator>();
	}
	
	protected virtual void LookAtTarget(Vector3 targetPosition) {
		// Keep from rotating up/down
        Vector3 lookAtTargetFix = new Vector3(targetPosition.x, transform.position.y, targetPosition.z);

		transform.LookAt(lookAtTargetFix, Vector3.up);
	}
}
