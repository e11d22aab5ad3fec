/*
 * A projectile that moves straight ahead at a fixed speed and deletes itself past its range. On
 * touching an object tagged Enemy it spawns an explosion and damages a living EnemyUnit.
 */
using UnityEngine;
using BELTALIX.TowerDefence;

public class CannonBall : MonoBehaviour {

    public int damage;
	public float speed = 1f;
	public float range = 10f;
	public GameObject explosion;
	float distance = 0;
	
	void Start () {
		
	}

	void Update () {
		transform.Translate( Vector3.forward * Time.deltaTime * speed );
		// Adds the same step length that Translate used, so distance is the total path flown.
		distance += Time.deltaTime * speed;		
		if ( distance > range ) {
			Destroy(gameObject);
		}
	}	

	void OnTriggerEnter( Collider other ) {
		if (other.tag != "Enemy" ) return;
		var bang = Instantiate(explosion, transform.position, transform.rotation) as GameObject;
		// The explosion outlives the ball, which is destroyed in the next line.
		bang.transform.parent = WorldObjectManager.playerUnitsContainer;
		Destroy(gameObject);
		// Destroy takes effect at the end of the frame, so this lookup and the hit still run.
		var enemy = other.gameObject.GetComponent<EnemyUnit>();
		if (enemy && enemy.Alive) enemy.Hit( damage );
	}
	
}
