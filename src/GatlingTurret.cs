/*
 * Stationary player gun. Once placed, it yaws and pitches toward its target, spins its barrel up,
 * and deals damage each frame only while aimed and spun up. Update picks between an engaged path
 * (LookAtTarget, Spin up, Fire) and an idle path (Spin down, CeaseFire, IdleAnimation).
 * LookAtTarget stores dot, and Spin stores gunRotationAngleSpeed; Fire reads both to set onTrigger
 * for the next frame. Three audio flags sequence the start, repeating shoot and stop clips.
 * gatlingSoundStopping holds the turret idle until the barrel has fully stopped.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Scripts/Units/GatlingTurret")]
public class GatlingTurret : PlayerUnit
{
	public GameObject turretSmokeEmitter;
	public GameObject enemyHitEmitter;
	public GameObject explosion;
	public Transform turretMuzzle;
	[HideInInspector]public float turnSpeed = 5.0f;
	private UnitAudioSource unitAudio;
	public AudioClip gatlingStart;
	public AudioClip gatlingShoot;
	public AudioClip gatlingStop;
	
	public Transform turretBallY;
	private Quaternion enemyRotation;
	public Transform turretBallX;
	public Transform turretBallZ;
	[HideInInspector]public float gunRotationSpeed = 200f;
	private float gunRotationAngleSpeed = 0f;
	private bool onTrigger = false;
	private float dot;
	private float audiodelay = 0.05f;
	private bool gatlingSoundStarted = false;
	private bool gatlingSoundStopping = false;
	
	private Quaternion idleRotation;
	private Quaternion idlePitch;
	private float nextPitch;
	private float nextPlayTime = 0f;

	
	protected override void Start () {
		base.Start();

		if (!explosion)
			throw new GameObjectNotSetException();
		
		if (gatlingStart == null || gatlingShoot == null || gatlingStop == null)
			throw new AudioClipNotSetException();
		

		unitAudio  = gameObject.AddComponent < UnitAudioSource >();
		unitAudio.AddSource();

		// Fire moves this emitter onto the target every frame, and it is toggled on and off rather
		// than spawned again.
		hitEmitter = (GameObject) Instantiate(enemyHitEmitter);
		hitEmitter.transform.parent = this.transform;
		hitEmitter.SetActive(false);
		
		// The prefab field is replaced by its own clone at the muzzle, parented to the pitch part
		// so the smoke follows the aim.
		turretSmokeEmitter = (GameObject) Instantiate(turretSmokeEmitter, turretMuzzle.position, turretMuzzle.rotation);
		turretSmokeEmitter.transform.parent = turretBallX.transform;
		turretSmokeEmitter.SetActive(false);

	}
	
	
	protected override void Update () {
		base.Update();
		
		if( !isPlaced )
		{
			// An unplaced turret neither aims nor fires, though base.Update has already tinted its
			// gauge.
			return;
		}
		
		// If a target exist
		if (target && enemyTarget.Alive && !gatlingSoundStopping)
		{
			// Follow the enemy
			LookAtTarget(target.position);
			// Spin up
			Spin(3.8f);
			
			// Fire
			Fire();
		}
		else
		{
			// Spin down
			Spin(-1);
			// This path also runs while gatlingSoundStopping is set, even with a live target, so
			// the barrel must spin down to zero, where Spin clears the flag, before firing can
			// resume.
			CeaseFire();
			
			IdleAnimation();
		}
	}

	void IdleAnimation()
	{
		// About one frame in a hundred picks a new idle heading and a pitch of 0 to 20 degrees,
		// and the parts ease toward them in between.
		if (Random.value > 0.990f)
		{
			// The int overload of Random.Range gives whole degrees from 0 to 359.
			idleRotation = Quaternion.AngleAxis(Random.Range(0,360), Vector3.up);
			nextPitch = Random.Range(0f,20f);
		}
		
		float oldPitch = turretBallX.rotation.eulerAngles.x;
		// Closes 2.5% of the remaining gap per frame; for example, easing from 0 toward 20 gives
		// 0.5 on the first frame.
		float newPitch = oldPitch + 0.025f*(nextPitch - oldPitch);
		idlePitch = Quaternion.AngleAxis(newPitch, Vector3.right);
		turretBallY.rotation = Quaternion.Lerp(turretBallY.rotation, idleRotation, Time.deltaTime * turnSpeed/20);
		// Pitch is rebuilt on top of the current yaw, so the pitch part always inherits the
		// heading.
		turretBallX.rotation = turretBallY.rotation * idlePitch;
	}
		
	protected override void LookAtTarget(Vector3 targetPosition) {
		// Aim origin is the yaw part's x and z at the pitch part's world y.
		Vector3 pos = new Vector3 (turretBallY.position.x, turretBallX.position.y, turretBallY.position.z);
		// The aim point is raised by the enemy's centerHeight, so the turret aims at its body
		// rather than at its transform origin.
		targetPosition.y += target.GetComponent<EnemyUnit>().centerHeight;
		enemyRotation = Quaternion.LookRotation(targetPosition - pos);
		
		// The look rotation is split so that the yaw part turns only about the up axis and the
		// pitch part tilts about the right axis on top of it.
		Quaternion yRot = Quaternion.AngleAxis(enemyRotation.eulerAngles.y, Vector3.up);
		Quaternion xRot = Quaternion.AngleAxis(enemyRotation.eulerAngles.x, Vector3.right);
		
		turretBallY.rotation = Quaternion.Lerp(turretBallY.rotation, yRot, Time.deltaTime * turnSpeed);
		turretBallX.rotation = turretBallY.rotation * xRot;
		
		// Measures how close the eased yaw is to the wanted yaw. Fire treats a magnitude above
		// 0.99 as on target; the negative side covers q and -q, which are the same rotation.
		dot = Quaternion.Dot (turretBallY.rotation, yRot);

	}
	
	void Fire() {

		hitEmitter.transform.position = target.position;
		
		// The start clip plays once per engagement, and gatlingSoundStarted stays set until
		// CeaseFire plays the stop clip.
		if (!unitAudio.isPlaying && !onTrigger && !gatlingSoundStarted)
		{
			unitAudio.PlayOneShot(gatlingStart);
			gatlingSoundStarted = true;
		}
		
		if (onTrigger)
		{

			if( Time.time > nextPlayTime )
			{
				// The next shoot clip is allowed 0.05 s before the current one ends; for example,
				// a 0.5 s clip played at time 10 allows the next at 10.45.
				nextPlayTime = Time.time + gatlingShoot.length - audiodelay;
				unitAudio.PlayOneShot(gatlingShoot);
			}
				
			// Damage is a per-second rate scaled by frame time; damage 20 at 60 fps deals about
			// 0.33 per frame.
			target.SendMessage("Hit", damage * Time.deltaTime, SendMessageOptions.RequireReceiver);
			hitEmitter.SetActive(true);
			
            turretSmokeEmitter.SetActive(true);
		}
		// Set after this frame's firing, so hits begin one frame after both conditions hold. Spin
		// must pass 49 of its cap of 50, which Spin(3.8) reaches after 13 frames.
		onTrigger = ((dot > 0.99f || dot < -0.99f) && gunRotationAngleSpeed > 49);
	}
	
	private void CeaseFire() {
		onTrigger = false;
		hitEmitter.SetActive(false);
		turretSmokeEmitter.SetActive(false);
		
		// onTrigger was just cleared, so this waits for a started sound and for the last shoot
		// clip's window to pass, then plays the stop clip once.
		if( Time.time > nextPlayTime && !onTrigger && gatlingSoundStarted )
		{
			unitAudio.PlayOneShot(gatlingStop);
			gatlingSoundStarted = false;
			gatlingSoundStopping = true;
		}
	}

	
	private void Spin(float speed) {
		if (speed > 0)
		{
			// Speed is clamped to 0 through 50, and Spin(-1) takes 50 frames to bring a full-speed
			// barrel to rest.
			gunRotationAngleSpeed = Mathf.Min(50, gunRotationAngleSpeed + speed);
		}
		else
		{
			gunRotationAngleSpeed = Mathf.Max(0, gunRotationAngleSpeed + speed);
			onTrigger = false;
		}
		
		if (gunRotationAngleSpeed == 0)
		{
			gatlingSoundStopping = false;
		}
		
		// Per-frame barrel roll is speed times gunRotationSpeed times frame time; for example, 50
		// * 200 * 0.016 is about 160 degrees at full spin.
		Quaternion xRot = Quaternion.AngleAxis(gunRotationAngleSpeed * gunRotationSpeed * Time.deltaTime, Vector3.forward);
		turretBallZ.rotation *= xRot;
	}

    public override IEnumerator Die()
    {
        // Leaves an explosion at the turret's pose and removes the turret, and the coroutine ends
        // at once.
        Instantiate(explosion, transform.position, transform.rotation);
        Destroy(this.gameObject);
        yield break;
    }

    protected override void OnHit()
    {
    }

    public override bool isTroop()
    {
        return false;
    }
}
