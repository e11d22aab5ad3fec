/*
 * Projectile that flies a ballistic arc from the launch point and velocity given to SetVelocity.
 * It explodes when it enters an Enemy or BackGround trigger, or when its height reaches zero.
 * Explode damages each Enemy-tagged object inside the radius, with falloff, then spawns the effect
 * under the player units container and destroys the grenade.
 */
using UnityEngine;
using BELTALIX.TowerDefence;


public class Granade : MonoBehaviour {
	
	public GameObject explosion;
	private Vector3 v0;
	public float explosionDamage = 50f;
	
	private float x, y, z;
	private float t0;
	private Vector3 p0;
	private bool exploded = false;
	private float speedFactor = 4f;
	[HideInInspector]public bool playSound = false;
	/// <summary>
	/// Squared radius, compared with squared distances so no square roots are needed; 100 means a
	/// radius of 10.
	/// </summary>
	public float explosionRadiusSquare = 100f;
	
	void Start () {
		if (!explosion)
			throw new GameObjectNotSetException();
	}
	
	void OnTriggerEnter(Collider other) {
		if (!exploded && (other.tag == "Enemy" || other.tag == "BackGround"))
			Explode();
	}
	
	void Update () {
		CalcCoords();
		transform.position = new Vector3(x, y, z) + p0;
		
		// The exploded flag, set by Explode, keeps this branch from firing twice, though Destroy
		// also ends the object at the end of the frame.
		if (transform.position.y <= 0f && !exploded)
		{
			Explode();
		}
	}
	
	void Explode() {
		
		exploded = true;
		// Get nearby objects
		GameObject[] gos = GameObject.FindGameObjectsWithTag("Enemy");
		foreach (GameObject go in gos)
		{
		    float distance= (go.transform.position - transform.position).sqrMagnitude;
	        if (distance < explosionRadiusSquare)
	        {
				// Calculate damage
				float falloff = 1f - distance/explosionRadiusSquare;
				float damage = explosionDamage * falloff;
				// Apply damage
				try
				{
					go.SendMessage("Hit", damage, SendMessageOptions.RequireReceiver);
				}
				catch( System.Exception e )
				{
					Debug.Log(e, this);
				}
	        }
			
		}
		// Instantiate explosion graphic
		GameObject gfx = (GameObject) Instantiate(explosion, transform.position, transform.rotation);	
		gfx.transform.parent = WorldObjectManager.playerUnitsContainer;
		if( !playSound )
		{
			// The spawned Detonator keeps its sound only when playSound is set.
			gfx.GetComponent<Detonator>().explosionSound = null;
		}
        Destroy(gameObject);
	}
	
	void CalcCoords () {
		// Time since launch runs four times faster, and y uses gravity 9.81, so the grenade traces
		// the true arc at four times its speed.
		float t = (Time.time - t0) * speedFactor;
		x = v0.x * t;
		z = v0.z * t;
		y = v0.y * t - 0.5f * 9.81f * t * t;
	}
	
	/// <summary>
	/// Must be called before the first Update. Otherwise v0 and p0 are zero and the grenade
	/// explodes at once at the origin. A launch point at or below height 0 also explodes on the
	/// first frame.
	/// </summary>
	public void SetVelocity(Vector3 v0, Vector3 p0) {
		this.v0 = v0;
		this.p0 = p0;
		t0 = Time.time;
	}
	
	void OnDrawGizmosSelected() {
	    Gizmos.color = Color.red;
	    Gizmos.DrawWireSphere(transform.position, Mathf.Sqrt(explosionRadiusSquare));
	}
}
