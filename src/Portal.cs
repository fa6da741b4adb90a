using UnityEngine;

// Allow the apparition of portals, fix the inthe correct order and the warp of objects
public class Portal : MonoBehaviour {
	private static int portalsMade;
	private int made;
	private GameObject otherPortal;
	public GameObject explosionProjectile;
	public AudioClip teletransport;
	
	void OnTriggerEnter( Collider collider ) {		
		// A projectile that hits a surface not yet a portal turns it into one; a portal that
		// already exists warps it instead.
		if(collider.tag == "Projectile" && tag == "Portable") {
			Instantiate(explosionProjectile, collider.transform.position,collider.transform.rotation);
			makePortal();
		} else if(collider.tag == "Player" || collider.tag == "Projectile") {
			// Warping needs two portals; otherPortal is set only after linkPortals finds a pair.
			if(tag == "Portal" && ControlIngame.portals.Length > 1) {
				audio.PlayOneShot(teletransport);
				collider.transform.position = otherPortal.transform.position;
				// The offset moves the object out of the destination trigger, so it is not warped
				// straight back.
				collider.transform.Translate(new Vector3(1.0f,0.8f,1.0f));
			}
		}
	}
	
	// Remove portal and begin to move to their prior stat
	public void destroyPortal() {
		// Tagging it Portable again lets it be reused, and the Find calls in cleanup stop counting
		// it.
		animation.Play();
		renderer.material.color = Color.white;
		tag = "Portable";
	}
	
	// ComeBack this projectile to portable and do explosion
	private void makePortal() {
		tag = "Portal";
		made = ++portalsMade;
		audio.Play();
		animation.Play();
    	// Colours alternate red and blue; the shared lastRed flag also selects the crosshair and
    	// the Shooter animation.
    	if(ControlIngame.lastRed) {
			renderer.material.color = Color.blue;
			ControlIngame.lastRed = false;
		} else {
			renderer.material.color = Color.red;
			ControlIngame.lastRed = true;
		}
		
		cleanPortals();
		linkPortals();
		changeCrosshair();
	}
	
	// Remove all portals except the last created
	private void cleanPortals() {
		ControlIngame.portals = GameObject.FindGameObjectsWithTag("Portal");
		// The array is re-queried after each removal, since destroyPortal changes the tag and the
		// count drops; the search keeps no order, so it is sorted oldest first.
		while(ControlIngame.portals.Length > ControlIngame.MAX_PORTALS) {
			System.Array.Sort(ControlIngame.portals, (a, b) => a.GetComponent<Portal>().made - b.GetComponent<Portal>().made);
			ControlIngame.portals[0].GetComponent<Portal>().destroyPortal();
			ControlIngame.portals = GameObject.FindGameObjectsWithTag("Portal");
		}
	}
	
	// Establish link for each portal, actual with the other active
	private void linkPortals() {
		ControlIngame.portals = GameObject.FindGameObjectsWithTag("Portal");
		if(1 < ControlIngame.portals.Length) {
			// The link is set both ways between this portal and the other one found.
			GameObject go = (ControlIngame.portals[0] == gameObject) ? ControlIngame.portals[1] : ControlIngame.portals[0];
			go.GetComponent<Portal>().otherPortal = gameObject;
			otherPortal = go;
		}
	}
	
	// Depending of state, load crosshair
	private static void changeCrosshair() {
		ControlIngame.portals = GameObject.FindGameObjectsWithTag("Portal");
		GameObject gc = GameObject.FindGameObjectWithTag("MainCamera");
		Crosshair comp = gc.GetComponent<Crosshair>();
		// One portal shows the colour just placed, two show the linked image, anything else shows
		// the empty crosshair.
		if((1 == ControlIngame.portals.Length) && ControlIngame.lastRed) {
			comp.image = comp.portal1red;
		} else if((1 == ControlIngame.portals.Length) && !ControlIngame.lastRed) {
			comp.image = comp.portal1blue;
		} else if(2 == ControlIngame.portals.Length) {
			comp.image = comp.portal2;
		} else {
			comp.image = comp.portal0;
		}
	}
	
	// This static call is made whenever fire2 is pressed, and all portals in level are removed
	public static void destroyAllPortals() {
		ControlIngame.portals = GameObject.FindGameObjectsWithTag("Portal");
		while(ControlIngame.portals.Length > 0) {
			ControlIngame.portals[0].GetComponent<Portal>().destroyPortal();
			ControlIngame.portals = GameObject.FindGameObjectsWithTag("Portal");
		}
		changeCrosshair();
	}
}
