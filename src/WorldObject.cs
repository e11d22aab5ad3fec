/*
 * Common state for placed objects: cost, health, damage, score, and a health gauge whose
 * transparency follows camera distance. Hit is the damage entry point. It ignores unplaced or dead
 * objects, subtracts health, calls OnHit and updates the gauge tile. At zero or below, it marks
 * the object dead, calls AssignScore and starts Die.
 */
using UnityEngine;
using System.Collections;


public abstract class WorldObject : MonoBehaviour
{
	public int cost;
	public float hitPoints;
	public float damage;
	public int score;
	
	public float attackRadius = 100f;
	[HideInInspector]public bool canPlace = true;
	[HideInInspector]public bool Alive = true;
	
	public float health;
	protected float HealthPerc
	{
		get
		{
            // Clamped at 0, so an overkill hit still gives a percentage of 0 rather than a
            // negative one.
            return Mathf.Max(this.health / this.hitPoints, 0f);
		}
	}
		
	public int HealthPercentage
	{
		get
		{
			return (int) (HealthPerc * 100f);
		}
	}

    public int HealthPercentageDisc
    {
        get
        {
            // Maps the health percentage to a gauge index in steps of 20: 0 to 19 gives 0, and 100
            // gives 5. For example, 47 becomes 40, then 60, then 3, then 2.
            return ((HealthPercentage / 10 * 10) + 20) / 20 - 1;
        }
    }

	private GaugeTiledTexture gaugeTexture;
	protected bool isSelected;
	public bool isPlaced;

    protected float CameraDistance
    {
        get
        {
            return Vector3.Distance(transform.position, Camera.main.transform.position);
        }
    }
	
	protected virtual void Start() {
		health = hitPoints;
		this.gaugeTexture = GetComponentInChildren<GaugeTiledTexture>();
	}

    protected virtual void Update()
    {
		if (this.gaugeTexture) {
			// Alpha is 1.5 minus 0.005 times distance, clamped to 0 through 0.5: it holds 0.5 up
			// to 200 units and fades to 0 at 300.
			var color = new Color(0.8f, 0.8f, 0.8f, Mathf.Min(Mathf.Max(this.CameraDistance * -0.005f + 1.5f, 0f), 0.5f));
			this.gaugeTexture.renderer.material.SetColor("_TintColor", color);
		}
	}

	protected virtual void Awake() {
	}

	protected virtual void OnGUI() {
	}

	protected virtual void OnTriggerEnter(Collider other) {
	}

	protected virtual void OnTriggerExit(Collider other ) {
	}

	public void Hit( float damage )
	{
		if( !isPlaced ) return;
		// The killing hit clears Alive, so later hits, and a second Die from them, are skipped.
		if( !Alive ) return;
		
		health -= damage;
        OnHit();

		if (gaugeTexture) {
			gaugeTexture.SetIndex(HealthPercentageDisc);
		}
		
		if (health <= 0)
		{
			Alive = false;
			AssignScore();
			StartCoroutine(Die());
		}
		
	}

    protected virtual void AssignScore()
    {
	}

	public abstract IEnumerator Die();
    protected abstract void OnHit();

	[ContextMenu("Kill unit")]
	public void KillUnit()
	{
		this.StartCoroutine(this.Die());
	}

	[ContextMenu("Hit unit")]
	public void HitUnit()
	{
		// Each call removes a fifth of full hitPoints, so five calls kill a unit at full health.
		this.Hit(hitPoints/5);
	}
}
