/*
 * Runs a fixed turret that turns its ball toward the current target and fires projectiles on a
 * reload timer. Each shot picks a new random aim error and pauses turning for firePauseTime, which
 * makes the aim jitter between shots. Update, Fire and CalcAimPosition share nextMoveTime,
 * nextFireTime, aimError and desideredRotation.
 */
using UnityEngine;
using System.Collections;
using BELTALIX.TowerDefence;

public class CannonballTurretControl : PlayerUnit {

    
	public GameObject projectile;
	public GameObject turretSmoke;

	public Vector3 targetPosition;
	public Transform turretMuzzle;
	public Transform turretBall;
	float nextMoveTime;
	public float turnSpeed=5f;
	public float firePauseTime = 0.25f;
	public float errorAmount = 0.001f;
	Quaternion desideredRotation = new Quaternion();
	float aimError = 0f;
	
	
	protected override void Start () {
	}
	
	protected override void Update () {
		base.Update();		
		if ( target && isPlaced  ) {			
			if ( Time.time > nextMoveTime ) {
				targetPosition = target.position;

				CalcAimPosition(targetPosition);
				// Lerp with Time.deltaTime * turnSpeed closes a share of the remaining angle each
				// frame. At 60 fps with turnSpeed 5 that share is about 8%, so turning slows down
				// as the aim nears the target.
				turretBall.rotation = Quaternion.Lerp( turretBall.rotation, desideredRotation, Time.deltaTime * turnSpeed );
			}
			
			if ( Time.time >= nextFireTime ) {
				Fire();
			}
		}
	}

	void CalcAimPosition( Vector3 targetPos) {
		// The same error is added to x, y and z, so the aim point moves along the (1,1,1) diagonal
		// by at most errorAmount on each axis.
		var applyToTargetPos = new Vector3(
			targetPos.x + aimError,
			targetPos.y + aimError ,			
			targetPos.z + aimError
			);
		desideredRotation = Quaternion.LookRotation(applyToTargetPos - turretBall.position);
	}

	void Fire() {
		nextFireTime = Time.time + reloadTime;
		// Turning is frozen until firePauseTime has passed, so the turret holds still while it
		// shoots.
		nextMoveTime = Time.time + firePauseTime;		
		CalcAimError();
		var go = Instantiate(projectile, turretMuzzle.position, turretMuzzle.rotation) as GameObject;
		// Projectile and smoke are parented to the turret, so they end up as children of this
		// object.
		go.transform.parent = transform;
		var sm = Instantiate(turretSmoke, turretMuzzle.position, turretMuzzle.rotation) as GameObject;
		sm.transform.parent = transform;
	}

	void CalcAimError() {
		aimError = Random.Range(-errorAmount, errorAmount);
	}

    protected override void OnHit() {
        
    }

    public override IEnumerator Die() { yield break; }

    public override bool isTroop() {
        return false;
    }
}
