using UnityEngine;

// Allow character shoot, following the direction of the player, and create portals and destroy them
public class Shooter : MonoBehaviour {
	/// <summary>
	/// At most one shot or clear per second; the timer is shared by Fire1 and Fire2.
	/// </summary>
	private float reloadTime = 1.0f;
	private float projectileSpeed = 20.0f;
	public GameObject projectilePrefab;
	public AudioClip destroyPortals;
	private float timer;
	private GameObject device;

	void Start () {
		device = GameObject.Find ("device");
	}
	
	// When fire1 is pressed wathc what you are pointing inthe crosshair and shoot in that direction, with position and rotation controlled
	void Update () {
		timer += Time.deltaTime;
		if(Input.GetButton("Fire1") && timer > reloadTime) {
			// The animation shows the colour of the next portal, the opposite of the last one
			// placed.
			if(ControlIngame.lastRed) {
				device.animation.Play("deviceshootblue");
			} else {
				device.animation.Play("deviceshootred");
			}
			device.audio.Play();
			timer = 0;

			Ray ray = Camera.main.ViewportPointToRay(new Vector3(0.5f,0.5f,0));
			RaycastHit hit;
			Vector3 direction;
			// Aiming from the device to the point under the screen centre keeps shots on the
			// crosshair despite the offset; with no hit it follows the camera ray.
			if(Physics.Raycast(ray, out hit)) {
				direction = (hit.point - device.transform.position).normalized;
			} else {
				direction = ray.direction;
			}
			Quaternion forwardRotation = Quaternion.FromToRotation(projectilePrefab.transform.forward, direction);
			Vector3 position = new Vector3(device.transform.position.x,device.transform.position.y + 0.2f,device.transform.position.z);
			var projectile = Instantiate(projectilePrefab, position, forwardRotation) as GameObject;
			projectile.rigidbody.velocity = direction * projectileSpeed;
		} else if(Input.GetButton("Fire2") && timer > reloadTime && ControlIngame.portals.Length > 0) {
		// when fire2 is pressed all portals are destroyed
			timer = 0;
			device.animation.Play("devicealtshoot");
			device.audio.PlayOneShot(destroyPortals);
			Portal.destroyAllPortals();
		}
	}
}
