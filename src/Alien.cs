/*
 * Drives a small melee enemy that picks a random size at spawn, walks using the EnemyUnit
 * movement, and once it has a target stops, plays an attack sound, damages the target after a
 * fixed delay and then blows itself up. One random factor chosen in Start sets its scale, its
 * speed and its sound pitch. HitTarget gets the target as an argument, so clearing the field in
 * Attack does not cancel the pending hit.
 */
using UnityEngine;
using System.Collections;
using BELTALIX.TowerDefence;

[AddComponentMenu( "Scripts/Units/Alien" )]
public class Alien : EnemyUnit {

	public GameObject explosion;

	public AudioClip[] attackSounds;
	private UnitAudioSource unitAudio;
	public float SizeFactorDelta = 0.8f;
	
	protected override void Start () {
		isMinion = true;
		if (explosion==null) { throw new GameObjectNotSetException(); }
		unitAudio = gameObject.AddComponent<UnitAudioSource>();
		unitAudio.AddSource();

		// By default sizeFactor is in [-0.8, 0.8]. A negative value shrinks the alien and, through
		// Max(1, 1 - sizeFactor), makes it faster: -0.5 gives half the size and 1.5 times the
		// speed factor.
		float sizeFactor = Random.Range(-SizeFactorDelta, SizeFactorDelta);
		moveSpeedFactor *= Mathf.Max(1, (1-sizeFactor) );
		float scale = transform.localScale.x + transform.localScale.x * sizeFactor;
		transform.localScale = new Vector3(scale, scale, scale);
		// Only larger aliens, where sizeFactor is positive, are slowed: by sizeFactor squared, e.g.
		// 0.5 keeps 75% of the speed.
		moveSpeedFactor -= moveSpeedFactor * Mathf.Max(0, sizeFactor) * sizeFactor;
		// Bigger aliens sound higher: a factor of 0.4 raises the pitch by 0.2.
		unitAudio.pitch += sizeFactor/2f;
		// This runs after the rescale, so that EnemyUnit.Start multiplies centerHeight by the
		// randomized scale.
		base.Start();
		anim.SetFloat("Speed", 1f );
		anim.ForceStateNormalizedTime( Random.Range(0f, 1f) );
	}

	protected override void Update () {
		base.Update();

		if (target) {
			Attack();
		}
	}
	
	public void Attack() {
		transform.rotation = Quaternion.LookRotation( target.position - transform.position );
		anim.SetBool("Attack", true );
		moving = false;       
        navMeshAgent.enabled = false;
        StartCoroutine(HitTarget(target));
        // Clearing target keeps Update from starting a second attack on the next frame, until
        // something assigns target again.
        target = null;
    }
	
	private IEnumerator HitTarget(Transform target) {
		if ( attackSounds.Length>0 ) {
			unitAudio.PlayOneShot( attackSounds[ Random.Range(0, attackSounds.Length) ] );
		}
		yield return new WaitForSeconds(1.14f);
        try {
			target.gameObject.SendMessage("Hit", damage, SendMessageOptions.DontRequireReceiver);
		}catch (System.Exception e) {
			Debug.Log(e, this);
		}
        // The alien dies after the hit even when sending Hit threw, because the exception is only
        // logged.
        StartCoroutine(Die());
    }


	public override IEnumerator Die() {
		try {
			var go = Instantiate(explosion, center.position, center.rotation) as GameObject;
			go.transform.parent = WorldObjectManager.EnemyWavesContainer;
		} catch (System.Exception e ) {
			Debug.Log(e, this);
		}
		Destroy(gameObject); yield break;
	}

    protected override void OnHit() {
        
    }
}
