using UnityEngine;

// Show how portal menu works
public class PortalMenu : MonoBehaviour {
	GameObject redBox;
	GameObject blueBox;	
	GameObject blueCylinder;
	GameObject redCylinder;
	GameObject blueSphere;
	GameObject redSphere;
	
	void Start () {
		redBox = GameObject.Find ("cube_red");
		blueBox = GameObject.Find ("cube_blue");
		blueCylinder = GameObject.Find ("cylinder_blue");
		redCylinder = GameObject.Find ("cylinder_red");
		blueSphere = GameObject.Find ("sphere_blue");
		redSphere = GameObject.Find ("sphere_red");
	}
	
	//Make sound and animation when you hit over a portal image menu, and paint it with its portal color
	void OnMouseDown() {
		audio.Play ();
		animation.Play();
		// Only these six named objects take a colour; any other object gets just the sound and
		// animation.
		if(gameObject == redBox) {
			renderer.material.color = Color.red;
		} else if(gameObject == blueBox) {
			renderer.material.color = Color.blue;
		} else if(gameObject == blueCylinder) {
			renderer.material.color = Color.blue;
		} else if(gameObject == redCylinder) {
			renderer.material.color = Color.red;
		} else if(gameObject == blueSphere) {
			renderer.material.color = Color.blue;
		} else if(gameObject == redSphere) {
			renderer.material.color = Color.red;
		}
	}
}
