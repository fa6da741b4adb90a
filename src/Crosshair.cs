using UnityEngine;

//Show all images as crosshair, depending of state in the game
public class Crosshair : MonoBehaviour {

	public Texture image;
	public Texture portal0;
	public Texture portal1red;
	public Texture portal1blue;
	public Texture portal2;

	/// <summary>
	/// Only image is drawn, centred on screen; Portal swaps which portal texture is assigned to it.
	/// </summary>
	void OnGUI () {
			GUI.DrawTexture(new Rect(Screen.width/2 - image.width/2, Screen.height/2 - image.height/2, image.width, image.height), image);
	}
}
