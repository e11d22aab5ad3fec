/*
 * Troop player unit that walks to its placement point, then faces its target and runs at most one
 * Attack coroutine at a time, or emotes when it has no target. Attack raises Shoot, waits for the
 * Shoot state, fires a rail beam and sends Hit with the full damage value. It then lowers Shoot
 * and waits for the state to end before clearing attacking. Update refreshes currentBaseState, and
 * the coroutine only reads it, so it waits on whatever Update last stored.
 */
using UnityEngine;
using System.Collections;
using BELTALIX.TowerDefence;


[AddComponentMenu("Scripts/Units/Smilzo")]
public class Smilzo : PlayerUnit
{	
	public Transform gun;	
	public GameObject railGunRenderer;
	private UnitAudioSource unitAudio;
	private AnimatorStateInfo currentBaseState;
	private bool attacking = false;
	public Transform lookAt;
	

	
	protected override void Start () {
		base.Start();
		
		if (hitSound == null || attackSound == null || deathSound == null)
			throw new AudioClipNotSetException();
		
		if (!railGunRenderer)
			throw new GameObjectNotSetException();

		
		unitAudio  = gameObject.AddComponent < UnitAudioSource >();
		unitAudio.AddSource();
		
	}
	
	protected override void Update () { 
		base.Update();

		
		if( !isPlaced )
		{
			return;
		}
		
		// True means the unit is still walking, so aiming and attacking wait until it arrives.
		if (WalkToPosition()) return;
		
		currentBaseState = anim.GetCurrentAnimatorStateInfo(0);				
		if (target)
		{
			LookAtTarget(target.position);
			
			if (enemyTarget != null && enemyTarget.Alive && !attacking)
			{
				attacking = true;
				StartCoroutine(Attack());
			}
		}
		else
			Emote();
	}
	void FixedUpdate()
	{
	}
	
	void OnAnimatorIK(int layerIndex)
	{

		// Full look-at weight turns the head toward lookAt on each IK pass of the Animator.
		anim.SetLookAtWeight(1f);
		anim.SetLookAtPosition(lookAt.position);
	}

    public override IEnumerator Die()
    {
        unitAudio.PlayOneShot(deathSound);
        anim.SetBool("Dead", true);
        // The object stays 2.5 seconds, leaving time for the Dead animation before removal.
        Destroy(gameObject, 2.5f);
        yield break;
    }

    protected override void OnHit()
    {
        unitAudio.PlayOneShot(hitSound);
    }
	void Fire()
	{
		var targetPosition = target.position;
		// The beam starts at the gun's world position.
		Vector3 gunPos = gun.position;
		var gfx = (GameObject) Instantiate(railGunRenderer);
        gfx.transform.parent = WorldObjectManager.playerUnitsContainer;
		gfx.SendMessage("SetFrom", gunPos, SendMessageOptions.RequireReceiver);
		// The beam ends at the enemy's centerHeight above its transform origin rather than at the
		// origin itself.
		targetPosition.y += enemyTarget.centerHeight;
		gfx.SendMessage("SetTo", targetPosition, SendMessageOptions.RequireReceiver);
        unitAudio.PlayOneShot(attackSound);
	}
	
	IEnumerator Attack()
	{
		// Start attack animation
		anim.SetBool("Shoot", true);		
		
		// Wait until shoot animation starts
		while (!currentBaseState.IsName(StateShootStr))
			yield return null;
		
		// Impacts during animation
		if (target)
		{
			// Damage lands once per attack as a whole value, unlike the turret's per-frame rate.
			Fire();
			try
			{
				target.SendMessage("Hit", damage, SendMessageOptions.RequireReceiver);
			}
			catch( System.Exception e )
			{
				Debug.Log(e, this);
			}
		}
		

		// Stop the attack
		anim.SetBool("Shoot", false);
		
		// Wait until shoot animation ends
		while (currentBaseState.IsName(StateShootStr))
			yield return null;

		attacking = false;
	}			

    public override bool isTroop()
    {
        return true;
    }
}
