using UnityEngine;

// Detect collision and destroy itself, except in player and portals
public class Projectile : MonoBehaviour {

	public GameObject hitProjectile;
	
	void OnTriggerEnter(Collider other) {
		// The player, portals and their child colliders do not stop the projectile, so it can pass
		// through a portal to be warped.
		if(other.tag == "Player") return;
		if(other.tag == "Portal" || other.tag == "PortalChild") return;
		Instantiate(hitProjectile, gameObject.transform.position, gameObject.transform.rotation);
		Destroy(gameObject);
	}
}
