using UnityEngine;

// This class allow to change the 3d text menu and achievements behavior, and perform subtle animation to show that is alive!
public class MenuStateChange : MonoBehaviour {
	
	public AudioClip rambo;
	public GameObject explosion;
	private float lastTime;
	private GameObject mycamera;
	private GameObject start;
	private GameObject restart;
	private GameObject achievements;
	private GameObject howtoplay;
	private GameObject exit;
	private GameObject backhowtoplay;
	private GameObject backachievements;
	private GameObject myterrain;
	private GameObject gameback;
	private GameObject tooltip;
	private GameObject finishlv1;
	private GameObject finishlv2;
	private GameObject finishlv3;
	private GameObject secretdoc;
	private GameObject die;
	private GameObject go_secretdoc;
	private string anim;
	private int lastLv;
	private bool achiActive;
	
	void Start () {
		// initialize object active exit achievements as true, for not startup problems
		achiActive = true;
		start = GameObject.Find ("3dtxt_Start");
		restart = GameObject.Find ("3dtxt_Restart");
		achievements = GameObject.Find ("3dtxt_Achievements");
		howtoplay = GameObject.Find ("3dtxt_Howtoplay");
		exit = GameObject.Find ("3dtxt_Exit");
		backhowtoplay = GameObject.Find ("3dtxt_BackHowtoplay");
		backachievements = GameObject.Find ("3dtxt_BackAchievements");
		finishlv1 = GameObject.Find ("3dtxt_Afinishlv1");
		finishlv2 = GameObject.Find ("3dtxt_Afinishlv2");
		finishlv3 = GameObject.Find ("3dtxt_Afinishlv3");
		secretdoc = GameObject.Find ("3dtxt_Asecretdoc");
		die = GameObject.Find ("3dtxt_Adie");
		tooltip = GameObject.Find("guitxt_Tooltip");
		go_secretdoc = GameObject.Find ("DocumentSecret");
		myterrain = GameObject.Find ("terrain");
		mycamera = GameObject.Find ("camera");
		gameback = GameObject.Find ("3dtxt_GoMenu");
		
		// control if animation is rotated 45 degress
		if((int) gameObject.transform.rotation.eulerAngles.y == 45) {
			anim = "3dtxt45";
		} else {
			anim = "3dtxt";
		}
		
		// control the user click and limit in valid levels
		lastLv = PlayerPrefs.GetInt("lastlv");
		// A missing "lastlv" key reads as 0, which would load the main menu scene, so it is raised
		// to level 1.
		if(lastLv < Constants.LV1) { lastLv = Constants.LV1; }
		
		// if user haven't clear the previous levels, can't touch the click in achievements yet
		if(gameObject == finishlv1) achiActive = (Achievements.afinishlv1 == Constants.GOTIT);
		else if(gameObject == finishlv2) achiActive = (Achievements.afinishlv2 == Constants.GOTIT);
		else if(gameObject == finishlv3) achiActive = (Achievements.afinishlv3 == Constants.GOTIT);
		else if(gameObject == secretdoc) achiActive = (Achievements.asecretdoc == Constants.GOTIT);
		else if(gameObject == die) achiActive = (Achievements.arambo == Constants.GOTIT);
	}

	// Mouse over the t3 text make this separate and show the tooltip
	void OnMouseOver() {
		if(!achiActive) return;
		renderer.material.color = Color.gray;
		animation.Play(anim);
		// The playhead is saved so OnMouseExit can replay the animation from that point.
		lastTime = animation[anim].time;
		tooltip.transform.position = Camera.main.ScreenToViewportPoint(Input.mousePosition);
		tooltip.guiText.text = selectTooltip();
	}
	
	// Mouse away than 3d text make to back in the initial position and change the color
	void OnMouseExit() {
		if(!achiActive) return;
		animation[anim].time = lastTime;
		animation.Play(anim);
		renderer.material.color = Color.white;
		tooltip.guiText.text = string.Empty;
		// Moves the tooltip to the origin so it stays out of sight while empty.
		tooltip.transform.position = new Vector3(0,0,0);
	}
	
	// Mouse down make distinct actions base od object selected and the current status of menu
	void OnMouseDown() {
		// Items on the achievements screen also need inAchievements(), so they cannot be clicked
		// while the camera is elsewhere.
		if(!achiActive) return;
		audio.Play ();
		if(gameObject == start) {
			Application.LoadLevel(lastLv);
		} else if(gameObject == restart) {
			// Progress is wiped before level 1 loads, so Achievements.Awake reads the cleared
			// values afterward.
			Achievements.restart();
			Application.LoadLevel(Constants.LV1);
		} else if(gameObject == achievements) {
			myterrain.audio.Play ();
			mycamera.animation.Play("cameraachievements");
		} else if(gameObject == howtoplay) {
			myterrain.audio.Play ();
			mycamera.animation.Play("camerahowtoplay");
		} else if(gameObject == exit) {
			Application.Quit();
		} else if(gameObject == backhowtoplay) {
			myterrain.audio.Play ();
			mycamera.animation.Play("uncamerahowtoplay");
		} else if(gameObject == backachievements && inAchievements()) {
			myterrain.audio.Play ();
			mycamera.animation.Play("uncameraachievements");
		} else if(gameObject == gameback) {
			Application.LoadLevel(Constants.MAINMENU);
		} else if(gameObject == finishlv1 && inAchievements()) {
			Application.LoadLevel(Constants.LV1);
		} else if(gameObject == finishlv2 && inAchievements()) {
			Application.LoadLevel(Constants.LV2);
		} else if(gameObject == finishlv3 && inAchievements()) {
			Application.LoadLevel(Constants.LV3);
		} else if(gameObject == secretdoc && inAchievements()) {
			// don't load level, only show object and produce an amazing explosion (easter egg)
			go_secretdoc.transform.position = new Vector3(19f, 5.69529f, 24f);
			Instantiate(explosion, go_secretdoc.transform.position, 
						go_secretdoc.transform.rotation);
		} else if(gameObject == die && inAchievements()) {
			// no level, only play sound of song
			AudioSource.PlayClipAtPoint(rambo,transform.position);
		}
	}
	
	// Write information about the selected item
	private string selectTooltip() {
		if(gameObject == start) {
			return "Start the game from the last level played";
		} else if(gameObject == restart) {
			return "Reset achievements and start the first level";
		} else if(gameObject == achievements) {
			return "Show achievements and allow load the level selected";
		} else if(gameObject == howtoplay) {
			return "Show the instrucctions to play the game";
		} else if(gameObject == exit) {
			return "Close the game";
		} else if((gameObject == gameback) || (gameObject == backhowtoplay) 
					|| ((gameObject == backachievements) && inAchievements())) {
			return "Go back to main menu";
		} else if((gameObject == finishlv1) && inAchievements()) {
			return "Load level 1 - Best time: " + ControlIngame.formatTime(Achievements.timelv1) + " seconds";
		} else if((gameObject == finishlv2) && inAchievements()) {
			return "Load level 2 - Best time: " + ControlIngame.formatTime(Achievements.timelv2) + " seconds";
		} else if((gameObject == finishlv3) && inAchievements()) {
			return "Load level 3 - Best time: " + ControlIngame.formatTime(Achievements.timelv3) + " seconds";
		} else if((gameObject == die) && inAchievements()) {
			return "You finished the game without die!";
		} else if((gameObject == secretdoc) && inAchievements()) {
			return "Show secret document model";
		}
			
		return string.Empty;
	}
	
	// check to camera position, if it's in achievements position
	private bool inAchievements() {
		// The camera counts as on the achievements screen when its x truncates to 17; moving that
		// camera target changes this test.
		return (((int) mycamera.transform.position.x) == 17);
	}
	
	// controlled event sound played! song of people
	public void execSound(AudioClip ac) {
		AudioSource.PlayClipAtPoint(ac,transform.position);
	}
}
