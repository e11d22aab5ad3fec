/*
 * Controls a large enemy that stops to puke on a living player unit and otherwise keeps moving.
 * When it dies it explodes and releases a brood of smaller units. Update caches the animator state
 * and starts one Attack coroutine at a time, guarded by attacking. The coroutine waits on that
 * cached state so the effect and the damage land while the puke animation plays. Start requires
 * every sound clip and prefab, and throws if one is missing.
 */
using UnityEngine;
using System.Collections;
using BELTALIX.TowerDefence;

[AddComponentMenu( "Scripts/Units/Mamalien" )]
public class Mamalien : EnemyUnit, ITargetable {
	
	/// <summary>
	/// Number of children spawned at death when spawnAliens is set.
	/// </summary>
	const int SPAWNS_COUNTER = 5;
	const string StatePukeStr = "Base Layer.Mamalien_Puke";
	public GameObject child;
	public GameObject explosion;	
	public GameObject puke;

	public AudioClip growlSound;
	public AudioClip attackSound;
	public AudioClip deathSound;

	public Transform pukeJoint;

	[HideInInspector] public bool spawnAliens = true;


    bool attacking;

    UnitAudioSource unitAudio;

	AnimatorStateInfo currentBaseState;
	
	protected override void Start () {
		base.Start();
        if (growlSound == null || attackSound == null || deathSound == null ) { throw new AudioClipNotSetException(); }
		if (!child || !explosion || !puke) { throw new GameObjectNotSetException(); }
		unitAudio = gameObject.AddComponent<UnitAudioSource>();
		unitAudio.AddSource();
		anim.SetFloat("Speed", 1f);
		anim.ForceStateNormalizedTime( Random.Range(0f, 1f) );
		// The growl plays once at spawn through SetAudio.
		SetAudio(growlSound, true);
	}
	
	protected override void Update () {
		base.Update();
		currentBaseState = anim.GetCurrentAnimatorStateInfo(0);
		if (target) {

			LookAtTarget(target.position) ;
            var pu = target.GetComponent<PlayerUnit>();
            if ( pu && pu.Alive && !attacking) {                
                // Disabling the agent stops movement during the attack; Update turns it back on
                // only once there is no target.
                moving = navMeshAgent.enabled = false;
                attacking = true;
                StartCoroutine( Attack() );
			}
		} else {
            
            if (destination) {
                // This moves the destination Transform itself, which the children spawned at death
                // also receive.
                destination.position = Vector3.zero;
                moving = navMeshAgent.enabled = Alive;
            } else Debug.Log("No destination set!", this);
            anim.SetBool("Puke", false);
		}
	}

	IEnumerator Attack() {
		anim.SetBool("Puke", true); 
		SetAudio(attackSound);        
		// Waits until the puke animation is actually playing before the effect and damage are
		// applied, or until the target is lost.
		while ( !currentBaseState.IsName(StatePukeStr) && target ) { yield return null; }
		if (target) {
			try {
				var go = Instantiate(puke, center.position, transform.rotation) as GameObject;
				// The puke effect is parented to the Mamalien, so it follows the body while it
				// plays.
				go.transform.parent = transform;
				target.SendMessage("Hit", damage, SendMessageOptions.DontRequireReceiver);
			}catch (System.Exception e) {
				Debug.Log(e, this);
			}
		}
		// The parameter is cleared before waiting for the state to end, so the animator can leave
		// the puke state.
		anim.SetBool("Puke", false);
		while ( currentBaseState.IsName(StatePukeStr) ) { yield return null; }
        attacking = false;
	}

	public override IEnumerator Die() {
		moving = navMeshAgent.enabled = false;
		SetAudio(deathSound);
		anim.SetBool("Dead", true);
		// The death animation gets 3.8 seconds before the explosion and the spawn.
		yield return new WaitForSeconds(3.8f);
		Explode();
		if (spawnAliens) {
			for (int i = 0; i < SPAWNS_COUNTER; i++) {
				// All children appear at the parent's own position and rotation.
				var go = Instantiate(child, transform.position, transform.rotation) as GameObject;
				go.transform.parent = WorldObjectManager.EnemyWavesContainer;
				// This is sent right after Instantiate, before the child's Start runs. On an
				// EnemyUnit child, SetDestination only stores the Transform, so all children head
				// for the parent's destination.
				go.SendMessage("SetDestination", destination, SendMessageOptions.DontRequireReceiver);
			}
		}
		Destroy(gameObject);
		yield break;
	}

	[ContextMenu("Explode")]
	public void Explode() {
		// centerHeight is an absolute world height here, already scaled by EnemyUnit.Start.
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
}
