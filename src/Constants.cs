using UnityEngine;

// Static variables availables over the game for levels, scenes, states, masks and musics
public static class Constants {
	// Levels and states of level
	public enum GameState { START_LV, PLAYING_LV, FINISH_LV, PAUSED_LV };
	/// <summary>
	/// These are scene build indices passed to Application.LoadLevel, and the levels must sit at
	/// 1-3.
	/// </summary>
	public const int MAINMENU  = 0;
	public const int GAMEOVER  = 4;
	public const int GAMEFINISH= 5;
	public const int LV1 = 1;
	public const int LV2 = 2;
	public const int LV3 = 3;
	/// <summary>
	/// Values stored in the achievement PlayerPrefs flags.
	/// </summary>
	public const int GOTIT = 1;
	public const int NOGOTIT = 0;
	
	// Values player prefs save actions
	public const string strLV1     = "lv1";
	public const string strLV2     = "lv2";
	public const string strLV3     = "lv3";
	public const string strDOC     = "doc";
	public const string strRAMBO   = "rambo";
	public const string strDIE     = "die";
	public const string strTimeLV1 = "timelv1";
	public const string strTimeLV2 = "timelv2";
	public const string strTimeLV3 = "timelv3";
	public const string strLAST    = "lastlv";
	
	// Other useful values
	public const float MAX = 100f;
}
