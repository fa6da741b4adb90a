/*
 * Loads saved achievement flags and best level times from PlayerPrefs into static fields, and
 * colors the matching 3D text labels in the scene. Awake fills the statics so that other scripts'
 * Start methods, such as MenuStateChange's, can read them. Start finds the labels, and Update
 * paints each one green when its flag equals Constants.GOTIT and red otherwise. The static restart
 * method writes default values back to PlayerPrefs.
 */
using UnityEngine;

// This class allow to save and load achievements using Unity PlayerPrefs
public class Achievements : MonoBehaviour {

	/// <summary>
	/// Each flag holds Constants.GOTIT (1) or NOGOTIT (0); a key that was never saved reads as 0.
	/// </summary>
	public static int afinishlv1;
	public static int afinishlv2;
	public static int afinishlv3;
	public static int asecretdoc;
	public static int arambo;
	/// <summary>
	/// Best times in seconds; a key that was never saved reads as 0 here.
	/// </summary>
	public static float timelv1;
	public static float timelv2;
	public static float timelv3;
	
	GameObject lv1;
	GameObject lv2;
	GameObject lv3;
	GameObject doc;
	GameObject rambo;
	
	void Awake()
	{
		afinishlv1 = PlayerPrefs.GetInt ("lv1");
		afinishlv2 = PlayerPrefs.GetInt ("lv2");
		afinishlv3 = PlayerPrefs.GetInt ("lv3");
		asecretdoc = PlayerPrefs.GetInt ("doc");
		arambo     = PlayerPrefs.GetInt ("rambo");
		timelv1 = PlayerPrefs.GetFloat ("timelv1");
		timelv2 = PlayerPrefs.GetFloat ("timelv2");
		timelv3 = PlayerPrefs.GetFloat ("timelv3");
	}
	
	void Start () {
		lv1 = GameObject.Find ("3dtxt_Afinishlv1");
		lv2 = GameObject.Find ("3dtxt_Afinishlv2");
		lv3 = GameObject.Find ("3dtxt_Afinishlv3");
		doc = GameObject.Find ("3dtxt_Asecretdoc");
		rambo = GameObject.Find ("3dtxt_Adie");
	}
	
	/// <summary>
	/// Times reset to Constants.MAX (100), so any finish under 100 seconds passes ControlIngame's
	/// low &gt; timeNow check; lastlv goes back to level 1.
	/// </summary>
	public static void restart()
	{
		PlayerPrefs.SetInt ("lv1", Constants.NOGOTIT);
		PlayerPrefs.SetInt ("lv2", Constants.NOGOTIT);
		PlayerPrefs.SetInt ("lv3", Constants.NOGOTIT);
		PlayerPrefs.SetInt ("doc", Constants.NOGOTIT);
		PlayerPrefs.SetInt ("rambo", Constants.NOGOTIT);
		PlayerPrefs.SetInt ("die", Constants.NOGOTIT);
		PlayerPrefs.SetFloat ("timelv1", Constants.MAX);
		PlayerPrefs.SetFloat ("timelv2", Constants.MAX);
		PlayerPrefs.SetFloat ("timelv3", Constants.MAX);
		PlayerPrefs.SetInt ("doc", Constants.NOGOTIT);
		PlayerPrefs.SetInt ("lastlv", Constants.LV1);
	}
	
	/// <summary>
	/// Runs every frame, so a label that Find did not locate in Start throws here.
	/// </summary>
	void Update () {
		if ( afinishlv1 == Constants.GOTIT) {
			lv1.renderer.material.color = Color.green;
		} else {
			lv1.renderer.material.color = Color.red;
		}
		
		if ( afinishlv2 == Constants.GOTIT) {
			lv2.renderer.material.color = Color.green;
		} else {
			lv2.renderer.material.color = Color.red;
		}
		
		if ( afinishlv3 == Constants.GOTIT) {
			lv3.renderer.material.color = Color.green;
		} else {
			lv3.renderer.material.color = Color.red;
		}
		
		if ( asecretdoc == Constants.GOTIT) {
			doc.renderer.material.color = Color.green;
		} else {
			doc.renderer.material.color = Color.red;
		}
		
		if ( arambo == Constants.GOTIT) {
			rambo.renderer.material.color = Color.green;
		} else {
			rambo.renderer.material.color = Color.red;
		}
	}

}
