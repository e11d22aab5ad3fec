/*
 * Controls a flying enemy that stops and fires a beam at a living player unit in range, and
 * otherwise keeps moving. Update caches the animator state and starts one Attack coroutine at a
 * time, guarded by attacking. The coroutine waits on that cached state to time the shot. On death
 * the alien falls silent for 3.8 seconds, explodes and removes itself.
 */
using UnityEngine;
using System.Collections;
using BELTALIX.TowerDefence;

[AddComponentMenu( "Scripts/Units/FlyingAlien" )]
public class FlyingAlien : EnemyUnit, ITargetable {
	
	const int SPAWNS_COUNTER = 5;
	const string StateShootStr = "Base Layer.Shoot";
	public GameObject explosion;
	public GameObject railRenderer;

	public Transform railJoint;

	public AudioClip attackSound;
	public AudioClip deathSound;

	[HideInInspector] public bool spawnAliens = true;
    bool attacking;

	private UnitAudioSource unitAudio;

	AnimatorStateInfo currentBaseState;
	
	protected override void Start () {
		base.Start();
		if (!explosion) { throw new GameObjectNotSetException(); }
        unitAudio = gameObject.AddComponent<UnitAudioSource>();
        unitAudio.AddSource();
		// A random animation phase keeps flying aliens from flapping in step.
		anim.ForceStateNormalizedTime( Random.Range(0f, 1f) );
	}
	
	protected override void Update () {
		base.Update();
		currentBaseState = anim.GetCurrentAnimatorStateInfo(0);
		if (target) {

			LookAtTarget(target.position) ;
			var pu = target.GetComponent<PlayerUnit>();
			if ( pu && pu.Alive && !attacking ) {				
					// Disabling the agent freezes movement for the whole attack; Update turns it
					// back on only once there is no target.
					moving = navMeshAgent.enabled = false;
					attacking = true;
					StartCoroutine( Attack() );
			}
		} else {
            
            if (destination) {
                // This moves the destination Transform itself, which every unit holding the same
                // Transform also sees.
                destination.position = Vector3.zero;
                // Movement resumes only while the unit is Alive, so a dying alien stays put.
                moving = navMeshAgent.enabled = Alive;
            } else Debug.Log("No destination set!", this);
            anim.SetBool("Attack", false);
		}
	}

	IEnumerator Attack() {
		anim.SetBool("Attack", true);
		SetAudio( attackSound);        
		// currentBaseState is refreshed each frame by Update, so these loops wait on the animator
		// entering and then leaving the shoot state; a target lost first ends the wait.
		while ( !currentBaseState.IsName(StateShootStr) && target ) { yield return null; }
		if (target) {
			try {
				Fire();
				// The message is sent with DontRequireReceiver, so a target without a Hit handler
				// takes no damage and raises no error.
				target.SendMessage("Hit", damage, SendMessageOptions.DontRequireReceiver);
			}catch (System.Exception e) {
				Debug.Log(e, this);
			}
		}
		anim.SetBool("Attack", false);
		while ( currentBaseState.IsName(StateShootStr) ) { yield return null; }
        attacking = false;
	}

	public override IEnumerator Die() {
		moving = navMeshAgent.enabled = false;
		SetAudio( deathSound);
		// Destruction waits 3.8 seconds after death starts, so the death sound can play first.
		yield return new WaitForSeconds(3.8f);
		Explode();
		Destroy(gameObject);
		yield break;
	}

	[ContextMenu("Explode")]
	public void Explode() {
		// centerHeight is used as an absolute world height, not an offset from the unit's y.
		var pos = new Vector3(transform.position.x, centerHeight, transform.position.z);
		var go = Instantiate(explosion, pos, transform.rotation) as GameObject;
		go.transform.parent = WorldObjectManager.EnemyWavesContainer;
	}

    protected override void OnHit() {

    }
	
	void SetAudio(AudioClip sound, bool loop=false) {
		unitAudio.clip = sound;
		unitAudio.PlayOneShot( sound );
	}

	void Fire() {
		// The beam starts at the joint's world position.
		var from = railJoint.position;
		var pg = Instantiate(railRenderer) as GameObject;
		pg.transform.parent = WorldObjectManager.EnemyWavesContainer;
		// SetFrom and SetTo go by message, so the renderer prefab only needs handlers for them.
		pg.SendMessage("SetFrom", from, SendMessageOptions.DontRequireReceiver);
		Vector3 targetPos = target.position;
		// This is the point 1000 times as far along the beam as the target. From (0,10,0) toward a
		// target at (5,0,0) it gives (5000,-9990,0).
		Vector3 rayDirection = from + 1000 * (targetPos - from);		
		Vector3 to;
		// SetTo is sent only when LineGroundIntersection returns true, and it carries the point
		// written to 'to'.
		if ( Math3d.LineGroundIntersection(out to, from, rayDirection) ) {
			pg.SendMessage("SetTo", to, SendMessageOptions.DontRequireReceiver);
		}
		unitAudio.PlayOneShot( attackSound );
	}
}
