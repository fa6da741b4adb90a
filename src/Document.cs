using UnityEngine;

// Allow object pickup and update counters when player touch this object
public class Document : MonoBehaviour {
	public GameObject explosion;
	public bool isSecret;
	public AudioClip got;

	void OnTriggerEnter(Collider other) {
		
		// Only the player collects; projectiles and other triggers pass through.
		if(other.tag != "Player") return;
			
		AudioSource.PlayClipAtPoint(got, transform.position);
		// Check if document gotted is the secret one, and show a flash explosion, like an initiation film :)
		if(isSecret) {
			// The secret flag is saved at pickup, even when the level is later failed.
			PlayerPrefs.SetInt("doc",Constants.GOTIT);
			Instantiate(explosion, gameObject.transform.position,
						gameObject.transform.rotation);
			ControlIngame.docSecret = true;
		} else {
		// update counter of ordinary documents left whenever a doc is taken
			ControlIngame.docsLeft--;
		}
		Destroy(gameObject);
	}
	
	
}
