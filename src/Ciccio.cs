/*
 * Controls a placed player troop that walks to its spot, turns toward its target and throws
 * volleys of grenades from a right and a left emitter. Update caches the animator state each
 * frame, and the Attack coroutine reads that cache. The attacking flag lets only one Attack run at
 * a time, even though Update starts it every frame while an enemy is alive.
 */
using UnityEngine;
using System.Collections;
using BELTALIX.TowerDefence;

[AddComponentMenu( "Scripts/Units/Ciccio" )]
public class  Ciccio : PlayerUnit {

    const int rEMITTER = 0;
    const int lEMITTER = 1;
    const float errRange = 10.5f;
    const int MAX_GRANADES = 3;

	public Transform[] gunEmitters;

	 private UnitAudioSource unitAudio;

	public GameObject granade;

	AnimatorStateInfo currentBaseState;

    bool attacking;
    public bool fireAnyways = true;
    

	
	public override IEnumerator Die () {
		unitAudio.PlayOneShot(deathSound);
        anim.SetBool("Dead", true);
		Destroy(gameObject, 2.5f);
        yield break;
	}

    protected override void OnHit() {
        unitAudio.PlayOneShot( hitSound );
    }

    protected override void Start() {
        base.Start();
        // Start throws if any of the three clips is missing, so a misconfigured prefab fails at
        // spawn.
        if (hitSound == null || attackSound == null || deathSound == null ) { throw new AudioClipNotSetException(); }
        unitAudio = gameObject.AddComponent<UnitAudioSource>();
        unitAudio.AddSource();
    }


	
	protected override void Update () {
		base.Update();
		if (!isPlaced) return;
		
		// While WalkToPosition returns true, the troop does nothing else this frame.
		if ( WalkToPosition() ) return;

		currentBaseState = anim.GetCurrentAnimatorStateInfo(0);

		if (target) {
				LookAtTarget(target.position);
			if ( enemyTarget && enemyTarget.Alive ) {
					StartCoroutine( Attack() );
			}
		} else {
			Emote();
		}
	}
	

	IEnumerator Attack() {
        // Repeat starts from Update end here at once, until the running attack clears the flag.
        if (attacking) yield break;
        attacking = true;
		anim.SetBool("Shoot", true);		
        
		// The loop waits on the state cached by Update, so the shots begin only once the animator
		// is in the shoot state.
		while ( !currentBaseState.IsName(StateShootStr) ) { yield return null; }
		anim.SetBool("Shoot", false);
		
		// With fireAnyways set, the volley goes ahead even if the target was lost; Fire then
		// returns before spawning anything.
		if (target || fireAnyways) {
			try {
				Fire(rEMITTER);                
			}catch (System.Exception e) {
				Debug.Log(e, this);
			}
            // The second gun fires one second after the first, and each gun's exceptions are only
            // logged.
            yield return new WaitForSeconds(1);
			try {
                Fire(lEMITTER);                
			}catch (System.Exception e) {
				Debug.Log(e, this);
			}
		}
		while ( currentBaseState.IsName(StateShootStr) ) { yield return null; }		
        attacking = false;
	}


	void Fire(int gun) {
		for (int i = 0; i < MAX_GRANADES; i++) {        
            if (!target) return;
            // One scatter value is added to both x and z, so the landing points spread along a
            // diagonal by up to 10.5 units.
            float scatter = Random.Range(-errRange, errRange);
            Vector3 targetPosition =  new Vector3(target.position.x + scatter, target.position.y, target.position.z + scatter);
			 
			var go = Instantiate(granade, gunEmitters[gun].position, gunEmitters[gun].rotation) as GameObject;
			go.transform.parent = transform;
			Vector3 targetVector =  targetPosition - gunEmitters[gun].position;
            float dist = targetVector.magnitude;
			// The aim vector is lifted by half its length, normalized, then scaled to 0.4 * dist.
			// For a target 20 units away on flat ground, (20,0,0) becomes (20,10,0), then about
			// (7.16,3.58,0).
			targetVector+=Vector3.up * 0.5f * dist;
			targetVector.Normalize();
			targetVector*=dist*0.4f;
			var gr = go.GetComponent<Granade>();
			// Only the first grenade of each volley plays a sound.
			if (i==0) gr.playSound = true;
			gr.SetVelocity(targetVector, gunEmitters[gun].position);            
		}
	}

    public override bool isTroop() {
        return true;
    }
}
