/*
 * Base for enemies: it registers each one with WorldObjectManager, moves it with its NavMeshAgent
 * until it is within stopping distance of its destination, and then destroys it. It also
 * implements ITargetable, with target and targetQueue stored for subclasses and enemyTarget always
 * null.
 */
using UnityEngine;
using BELTALIX.TowerDefence;
using System;
using System.Collections.Generic;

[RequireComponent(typeof(NavMeshAgent))]
public abstract class EnemyUnit : Unit, ITargetable {

	public Transform center;
	public Transform destination;
	public float centerHeight;
    public float moveSpeedFactor = 2f;
	
	[HideInInspector] public bool isTargeted;
	[HideInInspector] public bool isMinion;
    

    

	protected bool moving = true;
    private float destinationDistance;
    private float moveSpeed;

    protected NavMeshAgent navMeshAgent;
	
	protected override void Start () {
        base.Start();
        navMeshAgent = GetComponent<NavMeshAgent>();
		isPlaced = true;
		// Scales the configured height by the vertical scale: 2 at scale 1.5 becomes 3. Subclasses
		// must rescale before calling this.
		centerHeight *= transform.localScale.y;
		// A WeakReference does not keep a destroyed unit from being collected.
		WorldObjectManager.enemyInstances.Add( new WeakReference(this) );
	}

    protected override void AssignScore() {
        // Score gets 1.25 times the unit's score, truncated, and cash gets a quarter by integer
        // division: 10 gives 12 points and 2 cash.
        Game.Instance.manager.Player.Score += (int)(score * 1.25f);
        Game.Instance.manager.Player.Cash += score /4;
        
    }

	protected override void Update () {
		base.Update();
		if ( moving && destination ) {
			destinationDistance = Vector3.Distance( destination.position, transform.position );
            // The check uses straight-line distance, not path length.
            if ( destinationDistance <= navMeshAgent.stoppingDistance ) {
                moveSpeed = 0;
                OnDestination();
                moving = false;
                navMeshAgent.Stop();                
                // Reaching the destination calls OnDestination and then removes the enemy, so
                // subclasses react there.
                Destroy( gameObject);
			}else{
                // The default factor of 2 gives an agent speed of 4.
                moveSpeed = moveSpeedFactor * 2f;
                navMeshAgent.speed = moveSpeed;
                transform.rotation = Quaternion.LookRotation( destination.position - transform.position );
				navMeshAgent.SetDestination(Vector3.zero);                
			}
		}
	}
	
	public void SetDestination(Transform dest) {
		destination = dest;
	}
	
	protected virtual void OnDestination() { 
	}

    public List<Transform> targetQueue { get; set; }

    public Transform target { get; set; }

    public EnemyUnit enemyTarget {
        get { return null; }
    }

    public PlayerUnit playerTarget {
        get {
            // Throws if target is null; it returns null when the target has no PlayerUnit.
            return target.gameObject.GetComponent<PlayerUnit>();
        }
    }

    public void SetFireTime() { }

    public GameObject hitEmitter { get; set; }
}
