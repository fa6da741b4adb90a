using UnityEngine;
using System.Collections;

// Single class that controls the levels, timers, messages screen, states game and more.
public class ControlIngame : MonoBehaviour {
	public const int MAX_PORTALS = 2;
	private const string strTimeLeft = "Time Left : ";
	private const string strDocsLeft = "Documents Left : ";
	
	/// <summary>
	/// These statics are shared with Document, AcidFloor, Portal and Shooter, so Start must reset
	/// them on every level load.
	/// </summary>
	public static bool timing = false;
	public static Constants.GameState currentState;
	public static int docsLeft;
	public static bool docSecret;
	public static bool acid;
	public static GameObject[] portals;
	public static bool lastRed;
	private bool gameOver;
	private float countdown;
	private string messageEnd;
	private int actualLV;
	private float timeLimit;
	private GameObject go_timeLeft;
	private GameObject go_docsLeft;
	private GameObject go_info;

	public AudioClip boo;
	public AudioClip ovation;
	public AudioClip scream;

	void Start() {
		// Find gameobjects text labeled on 3d world
		go_docsLeft = GameObject.Find("guitxt_DocsLeft");
		go_timeLeft = GameObject.Find ("guitxt_TimeLeft");
		go_info     = GameObject.Find ("guitxt_info");
		
		// store the actual playing level
		actualLV = Application.loadedLevel;
		
		// init static vars of game
		acid = docSecret = lastRed = gameOver = false;
		// A scene index outside LV1-LV3 leaves docsLeft and timeLimit at their defaults.
		switch(actualLV) {
			case Constants.LV1:		{ docsLeft =  1; timeLimit = 30.0f; break; }
			case Constants.LV2:		{ docsLeft =  4; timeLimit = 60.0f; break; }
			case Constants.LV3:		{ docsLeft =  6; timeLimit = 90.0f; break; }
		}
		
		currentState = Constants.GameState.START_LV;
	}

	// Receives the time to finish level
	void StartTimer( float time ) {
		timing = true;
		countdown = time;
	}
	
	void Update () {
		switch( currentState) {
		case Constants.GameState.PAUSED_LV:					{
			// paused the timer to level and change gui text game info
			go_info.guiText.text = "Game paused - Click mouse1 to continue or mouse2 to go to mainmenu";
			if(Input.GetButton("Fire1")) {
				go_info.guiText.text = string.Empty;
				enableMove(true); timing = true;
				currentState = Constants.GameState.PLAYING_LV;
			} else if(Input.GetButton("Fire2")) {
				Application.LoadLevel( Constants.MAINMENU );
			}
			break;											}
		case Constants.GameState.START_LV:					{ 
			// Wait for the first action of player to start timer and detect first level
			go_info.guiText.text = "Move to start! You have " + timeLimit + " seconds to complete the level " + actualLV;
			go_timeLeft.guiText.text = strTimeLeft + timeLimit;
			go_docsLeft.guiText.text = strDocsLeft + docsLeft;
			// The timer starts on the first move or fire, so the time spent reading the intro
			// message is not counted.
			if(Input.GetAxis("Horizontal") != 0.0f || Input.GetAxis("Vertical") != 0.0f || Input.GetButton("Fire1")) {
				go_info.guiText.text = string.Empty;
				StartTimer(timeLimit);
				currentState = Constants.GameState.PLAYING_LV;
			}
			break;											}
		case Constants.GameState.PLAYING_LV:				{
			// Going on with normal level
			if(timing) {
				// load dynamic game values (timer and number of documents)
				go_timeLeft.guiText.text = strTimeLeft + formatTime( countdown );
				go_docsLeft.guiText.text = strDocsLeft + docsLeft;
				
				// control over special events: you lot, you fell from ground, you collect all documents o you fall on acid
				countdown -= Time.deltaTime;
				if(countdown <= 0.0f) {
					go_timeLeft.guiText.text = strTimeLeft + 0;
					messageEnd = "Time finished. You will not complete your work before the deadline!";
					gameOver = true; timing = false;
					AudioSource.PlayClipAtPoint(boo, transform.position);
					currentState = Constants.GameState.FINISH_LV;
				}
				
				if(gameObject.transform.position.y < 0) {
					messageEnd = "You fell from the ground. You should have been more carefully of your steps!";
					gameOver = true; timing = false;
					AudioSource.PlayClipAtPoint(scream, transform.position);
					currentState = Constants.GameState.FINISH_LV;
				}
				
				// Only ordinary documents count down docsLeft; the secret one just shows a
				// message.
				if(0 == docsLeft) {
					timing = false;
					AudioSource.PlayClipAtPoint(ovation, transform.position);
					currentState = Constants.GameState.FINISH_LV;
				}
				
				if(docSecret) {
					go_info.guiText.text = "You got the secret document, AWESOME";
					docSecret = false;
					StartCoroutine(resetInfoText());
				}
				
				if(acid) {
					messageEnd = "You fell in the acid, you are dead!!";
					gameOver = true; timing = false;
					AudioSource.PlayClipAtPoint(boo, transform.position);
					currentState = Constants.GameState.FINISH_LV;
				}
				
				// find portals actualy existing in level
				portals = GameObject.FindGameObjectsWithTag("Portal");
				
				if(Input.GetButton("Pause")) {
					timing = false; enableMove(false);
					currentState = Constants.GameState.PAUSED_LV;
				}
			}
			break;											}
		// This branch runs every frame until a scene loads, so saves repeat, and a failed level
		// starts a new launchGameOver coroutine on each frame.
		case Constants.GameState.FINISH_LV:					{
			enableMove(false);
			// determinate if level was finished correctly or not, and show the result
			if(gameOver) {
				// player or doing nothing or final score, but it has fell to acid or outside of limits
				PlayerPrefs.SetInt("die",Constants.GOTIT);
				go_info.guiText.text = messageEnd;
				StartCoroutine(launchGameOver());
			} else {
				// player has finish the game, store info, and congratulate
				// if player come with this amount of time, load and show it
				float low;
				// Elapsed time; for example a timeLimit of 60 with 12.5 left gives 47.5 seconds.
				float timeNow = (timeLimit - countdown);
				if(Constants.LV3 == actualLV) {
					go_info.guiText.text = "You have completed the game, CONGRATULATIONS! Click to continue";
					PlayerPrefs.SetInt("lv3",Constants.GOTIT);
					low = PlayerPrefs.GetFloat("timelv3", Constants.MAX);
					if(low > timeNow) { PlayerPrefs.SetFloat("timelv3", timeNow); }
					if(PlayerPrefs.GetInt("die") == Constants.NOGOTIT) {
						PlayerPrefs.SetInt("rambo",Constants.GOTIT);
					}
					if(Input.GetButton("Fire1")) { Application.LoadLevel(Constants.GAMEFINISH); }
				} else { 
					switch(actualLV) {
						case Constants.LV1:		{ PlayerPrefs.SetInt("lv1",Constants.GOTIT); 
												  low = PlayerPrefs.GetFloat("timelv1", Constants.MAX);
												  if(low > timeNow) { PlayerPrefs.SetFloat("timelv1", timeNow); }
												  break; }
						case Constants.LV2:		{ PlayerPrefs.SetInt("lv2",Constants.GOTIT);
												  low = PlayerPrefs.GetFloat("timelv2", Constants.MAX);
												  if(low > timeNow) { PlayerPrefs.SetFloat("timelv2", timeNow); }
												  break; }
					}
					// Start in the menu resumes from this scene index.
					PlayerPrefs.SetInt("lastlv",actualLV + 1);
					go_info.guiText.text = "You have completed the level " + actualLV + " in "+ formatTime(timeNow) +" seconds. Click to next level";
					if(Input.GetButton("Fire1")) { Application.LoadLevel( actualLV + 1 ); }
				}
			}
			break; 											}
		}
	}
	
	// Disable mouse and character controller
	private void enableMove( bool val ) {
		GameObject player = GameObject.FindGameObjectWithTag("Player");
		player.GetComponent<CharacterMotor>().canControl = val;
	}
	
	// Control game over waiting and returning to menu
	private IEnumerator launchGameOver() {
		yield return new WaitForSeconds(5);
		Application.LoadLevel(Constants.GAMEOVER);
	}
	
	// Delete info labeled text that written when player get secret document
	private IEnumerator resetInfoText() {
		yield return new WaitForSeconds(5);
		go_info.guiText.text = string.Empty;
	}
	
	// Return value of time float with only three decimables
	public static string formatTime( float x) {
		return x.ToString("F3");
	}
}
