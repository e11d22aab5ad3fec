/*
 * Base for player-side units, plus the target priority options and the ITargetable contract they
 * fulfil. PlayerUnit registers each instance with WorldObjectManager on Start, so player unit
 * counts include it. Targeting state (queue, current target and hit emitter) is exposed through
 * ITargetable for other code to set. Subclasses call WalkToPosition to reach placementLocation
 * before acting, and call Emote to face a nearby camera when they have nothing else to do.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using BELTALIX.TowerDefence;

public enum TargetPriority {
    First,
    Last,
    Small,
    Big,
    AlwaysSmall
}

public interface ITargetable
{
    List<Transform> targetQueue { get; set; }
    Transform target { get; set; }
    EnemyUnit enemyTarget { get; }
    void SetFireTime();
    GameObject hitEmitter { get; set; }
}

public abstract class PlayerUnit : Unit, ITargetable 
{	
    public abstract bool isTroop();
    
    protected const float EMOTE_DELAY = 7f;

    protected static string StateIdleStr = "Base Layer.Idle";
    protected static string StateShootStr = "Base Layer.Shoot";
    protected static string StateWalkStr = "Base Layer.Walk";
    protected static string StateRunStr = "Base Layer.Run";
    protected static string StateDeathStr = "Base Layer.Death";
    /// <summary>
    /// Hashes of the Animator state paths, computed once; the string forms stay for IsName checks.
    /// </summary>
    protected static int StateIdle = Animator.StringToHash(StateIdleStr);
    protected static int StateShoot = Animator.StringToHash(StateShootStr);
    protected static int StateWalk = Animator.StringToHash(StateWalkStr);
    protected static int StateRun = Animator.StringToHash(StateRunStr);
    public AudioClip attackSound;
    public AudioClip deathSound;
    public AudioClip hitSound;

    public List<Transform> targetQueue { get; set; }
    public bool IsMoving
    {
        get
        {
            // A unit between 2 and 3 units away is still walked by WalkToPosition but already
            // reports that it is not moving.
            var distance = Vector3.Distance(placementLocation, transform.position);
            return distance > 3f;
        }
    }
    public Transform target { get;  set; }
    public EnemyUnit enemyTarget
    {
        get
        {
            // Looks the component up on each access. It returns null if the target has no
            // EnemyUnit, and it throws when there is no target, so callers check target first.
            return target.gameObject.GetComponent<EnemyUnit>();
        }
    }
    
    public void SetFireTime()
    {
        // Schedules the next shot at half a reload; with reloadTime 1.0 that is half a second
        // ahead.
        nextFireTime = Time.time + reloadTime * 0.5f;
    }
    protected float nextFireTime;

    protected float nextEmoteTime;
    private float minEmoteDistance = 160f;

    private Quaternion? lastRotation = null;
    public Vector3 placementLocation;
    
    public float walkSpeed = 1f;
    public float reloadTime = 1.0f;
    public GameObject hitEmitter { get; set; }

    protected override void Start()
    {
        base.Start();
        WorldObjectManager.playerUnitInstances.Add(new System.WeakReference(this));
    }

    protected void Emote()
    {
        // When the camera is within 160 units and the 7 second cooldown has passed, the unit saves
        // its heading, turns to the camera and raises Emote for that call.
        if (CameraDistance < minEmoteDistance && Time.time > nextEmoteTime)
        {
            
            lastRotation = transform.rotation;
            LookAtTarget(Camera.main.transform.position);
            nextEmoteTime = Time.time + EMOTE_DELAY;
            anim.SetBool("Emote", true);
        }
        else
        {
            anim.SetBool("Emote", false);
            // This can run only when the camera is 160 or more away, because a closer camera with
            // an expired cooldown would start a new emote instead.
            if (lastRotation != null && Time.time > nextEmoteTime + 2f)
            {
                transform.rotation = Quaternion.Lerp(transform.rotation, (Quaternion)lastRotation, Time.deltaTime);
            }
        }
    }

    protected bool WalkToPosition()
    {
        var dist = placementLocation - gameObject.transform.position;
        var sqrMagnitude = dist.sqrMagnitude;
        // Stops within 2 units (squared distance 4). Each step moves walkSpeed units per second
        // straight at placementLocation, and true tells the caller to skip other work this frame.
        if (sqrMagnitude > 4f)
        {
            LookAtTarget(placementLocation);
            anim.SetFloat("Speed", 1f);
            transform.position += dist.normalized * walkSpeed * Time.deltaTime;
            return true;
        }
        else
        {
            anim.SetFloat("Speed", 0f);
            return false;
        }
    }
}
