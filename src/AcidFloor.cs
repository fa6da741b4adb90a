using UnityEngine;

// If the player touches this trigger, play the frying sound and flag the fall into acid
public class AcidFloor : MonoBehaviour {
	public AudioClip frying;
	
	/// <summary>
	/// Only sets the flag; ControlIngame ends the level on its next PLAYING_LV update.
	/// </summary>
	void OnTriggerEnter( Collider collider ) {	
		
		if(collider.tag == "Player") {
			AudioSource.PlayClipAtPoint(frying, collider.transform.position);
			ControlIngame.acid = true;
		}
	}
}
