/*
 * Drives the example host through Program.Run commands as a player would. The tests then check GUI
 * texts, colours, positions, PlayerPrefs and the lines printed to the console. The constructor
 * clears prefs, resets the quit flag and builder, and captures output before each test. Each test
 * loads its own scene through Load, which runs one frame as Main does. Asserts on a "\n"-joined
 * pair check two lines printed one right after the other.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// The scripts keep state in statics and PlayerPrefs, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each job through the example's scenes and commands, on cleared prefs.
public class JobTests {
	/// <summary>
	/// Collects every line Engine.Say prints during this test.
	/// </summary>
	readonly StringWriter printed = new StringWriter();

	public JobTests() {
		PlayerPrefs.DeleteAll();
		Console.SetOut(printed);
		// Reset because the Exit test leaves quit set, which would stop every frame loop.
		Engine.quit = false;
		Engine.builder = Program.Build;
	}

	/// <summary>
	/// Matches Main: load, then one frame, so Start and the first Update have run.
	/// </summary>
	static void Load(int level) {
		Engine.Load(level);
		Engine.Frame(Program.FRAME);
	}

	static void Run(params string[] lines) {
		foreach(string line in lines) Program.Run(line);
	}

	static GameObject Find(string name) {
		return GameObject.Find(name);
	}

	static string Text(string name) {
		return Find(name).guiText.text;
	}

	/// <summary>
	/// Waits ten frames, holds Fire1 for one frame, then reports the spawned copy touching the
	/// wall. The name "projectile(Clone)" comes from Instantiate.
	/// </summary>
	static void Shoot(string wall) {
		Run("wait 1", "press Fire1", "touch " + wall + " projectile(Clone)");
	}

	[Fact]
	public void MenuItemsHighlightAndStart() {
		PlayerPrefs.SetInt("lastlv", 2);
		Load(Constants.MAINMENU);
		Run("hover 3dtxt_Start");
		Assert.Equal(Color.gray, Find("3dtxt_Start").renderer.material.color);
		Assert.Equal("Start the game from the last level played", Text("guitxt_Tooltip"));
		// The hover plays the Start label's clip, whose onPlay from BuildMenu sends execSound with
		// "people".
		Assert.Contains("anim: 3dtxt_Start plays 3dtxt\nsound: people", printed.ToString());
		Run("leave 3dtxt_Start");
		Assert.Equal(Color.white, Find("3dtxt_Start").renderer.material.color);
		Assert.Equal("", Text("guitxt_Tooltip"));
		Run("click 3dtxt_Start");
		// The level loaded is the lastlv value set at the start.
		Assert.Equal(2, Application.loadedLevel);
	}

	[Fact]
	public void MenuItemsRestartMoveTheCameraQuitAndGoBack() {
		PlayerPrefs.SetInt("lv1", 1);
		Load(Constants.MAINMENU);
		Run("click 3dtxt_Howtoplay", "click 3dtxt_BackHowtoplay", "click 3dtxt_Achievements", "click 3dtxt_BackAchievements");
		// The terrain sound is printed right before the camera clip.
		Assert.Contains("sound: terrain plays terrain_sound\nanim: camera plays camerahowtoplay", printed.ToString());
		Assert.Contains("anim: camera plays uncamerahowtoplay", printed.ToString());
		Assert.Contains("anim: camera plays cameraachievements", printed.ToString());
		Assert.Contains("anim: camera plays uncameraachievements", printed.ToString());
		Run("click 3dtxt_Restart");
		Assert.Equal(0, PlayerPrefs.GetInt("lv1"));
		Assert.Equal(100f, PlayerPrefs.GetFloat("timelv1"));
		Assert.Equal(1, Application.loadedLevel);
		// GAMEOVER is above LV3, so Build makes the GoMenu screen.
		Load(Constants.GAMEOVER);
		Run("click 3dtxt_GoMenu");
		Assert.Equal(Constants.MAINMENU, Application.loadedLevel);
		Run("click 3dtxt_Exit");
		Assert.True(Engine.quit);
	}

	[Fact]
	public void AchievementsShowEarnedFlags() {
		PlayerPrefs.SetInt("lv1", 1);
		PlayerPrefs.SetFloat("timelv1", 12.5f);
		PlayerPrefs.SetInt("doc", 1);
		PlayerPrefs.SetInt("rambo", 1);
		Load(Constants.MAINMENU);
		// lv1 is earned, so its label is green; lv2 is not, so its label is red.
		Assert.Equal(Color.green, Find("3dtxt_Afinishlv1").renderer.material.color);
		Assert.Equal(Color.red, Find("3dtxt_Afinishlv2").renderer.material.color);
		Run("click 3dtxt_Achievements", "hover 3dtxt_Afinishlv1", "click 3dtxt_Asecretdoc", "click 3dtxt_Adie");
		// The stored 12.5 is shown with three decimals.
		Assert.Equal("Load level 1 - Best time: 12.500 seconds", Text("guitxt_Tooltip"));
		Assert.Equal("(19.00, 5.70, 24.00)", Find("DocumentSecret").transform.position.ToString());
		Assert.Contains("spawn: explosion(Clone)", printed.ToString());
		Assert.Contains("sound: rambo_song", printed.ToString());
		Run("click 3dtxt_Afinishlv1");
		Assert.Equal(1, Application.loadedLevel);
	}

	[Fact]
	public void AchievementLabelsNeedTheFlagAndTheView() {
		PlayerPrefs.SetInt("lv2", 1);
		Load(Constants.MAINMENU);
		// Clicking Afinishlv2 before the achievements view, and Afinishlv1 without its flag, must
		// do nothing.
		Run("click 3dtxt_Afinishlv2", "click 3dtxt_Achievements", "hover 3dtxt_Afinishlv1", "click 3dtxt_Afinishlv1");
		Assert.Equal("", Text("guitxt_Tooltip"));
		Assert.DoesNotContain("3dtxt_Afinishlv1", printed.ToString());
		Assert.Equal(Constants.MAINMENU, Application.loadedLevel);
	}

	[Fact]
	public void LevelIsWonWhenNoDocumentIsLeft() {
		Load(Constants.LV1);
		Assert.Equal("Move to start! You have 30 seconds to complete the level 1", Text("guitxt_info"));
		Run("move", "wait 1");
		// 30.000 minus 29.100 means 0.9 seconds counted after the move frame and ten waited
		// frames.
		Assert.Equal("Time Left : 29.100", Text("guitxt_TimeLeft"));
		// Level 1 has one ordinary document. The secret one is not counted.
		Assert.Equal("Documents Left : 1", Text("guitxt_DocsLeft"));
		Run("touch document1 player", "wait 0.1");
		Assert.Equal("You have completed the level 1 in 1.100 seconds. Click to next level", Text("guitxt_info"));
		Assert.Equal(1, PlayerPrefs.GetInt("lv1"));
		// Compared to three decimal places.
		Assert.Equal(1.1, PlayerPrefs.GetFloat("timelv1"), 3);
		Assert.Equal(2, PlayerPrefs.GetInt("lastlv"));
		Run("press Fire1");
		Assert.Equal(2, Application.loadedLevel);
	}

	[Fact]
	public void LastLevelEndsTheGameAndRamboNeedsNoDeath() {
		// The first pass records a death and the second does not, each on cleared prefs. Only the
		// deathless pass sets rambo.
		for(int die = 1; die >= 0; die--) {
			PlayerPrefs.DeleteAll();
			PlayerPrefs.SetInt("die", die);
			// A better stored best time, which must stay at 0.05.
			PlayerPrefs.SetFloat("timelv3", 0.05f);
			Load(Constants.LV3);
			Run("move");
			for(int i = 1; i <= 6; i++) Run("touch document" + i + " player");
			Run("wait 0.1");
			Assert.Equal("You have completed the game, CONGRATULATIONS! Click to continue", Text("guitxt_info"));
			Assert.Equal(1 - die, PlayerPrefs.GetInt("rambo"));
			Assert.Equal(0.05f, PlayerPrefs.GetFloat("timelv3"));
		}
		Run("press Fire1");
		Assert.Equal(Constants.GAMEFINISH, Application.loadedLevel);
	}

	[Fact]
	public void LevelFailsOnTimeFallOrAcid() {
		// Each way holds a command, the expected info text and the sound it plays.
		string[][] ways = {
			new[] { "wait 30.2", "Time finished. You will not complete your work before the deadline!", "boo" },
			new[] { "put player 0 -1 0", "You fell from the ground. You should have been more carefully of your steps!", "scream" },
			new[] { "touch acid player", "You fell in the acid, you are dead!!", "frying" } };
		foreach(string[] way in ways) {
			PlayerPrefs.DeleteAll();
			Load(Constants.LV1);
			// "wait 30.2" runs 302 frames, past the 30 seconds. "put" sets y to -1, below the
			// ground.
			Run("move", way[0], "wait 0.1");
			Assert.Equal(way[1], Text("guitxt_info"));
			Assert.Contains("sound: " + way[2], printed.ToString());
			Assert.Equal(1, PlayerPrefs.GetInt("die"));
			Assert.False(Find("player").GetComponent<CharacterMotor>().canControl);
			// Fifty frames later the game-over screen has loaded.
			Run("wait 5");
			Assert.Equal(Constants.GAMEOVER, Application.loadedLevel);
		}
	}

	[Fact]
	public void PauseStopsTheTimerUntilFire1OrFire2() {
		Load(Constants.LV1);
		Run("move", "press Pause", "wait 1");
		Assert.Equal("Game paused - Click mouse1 to continue or mouse2 to go to mainmenu", Text("guitxt_info"));
		Assert.False(Find("player").GetComponent<CharacterMotor>().canControl);
		// The timer is frozen at its full 30 seconds.
		Assert.Equal("Time Left : 30.000", Text("guitxt_TimeLeft"));
		Run("press Fire1", "wait 0.1");
		Assert.Equal("", Text("guitxt_info"));
		// One unpaused frame takes 0.1 off: 29.900.
		Assert.Equal("Time Left : 29.900", Text("guitxt_TimeLeft"));
		Assert.True(Find("player").GetComponent<CharacterMotor>().canControl);
		Run("press Pause", "press Fire2");
		Assert.Equal(Constants.MAINMENU, Application.loadedLevel);
	}

	[Fact]
	public void SecretDocumentIsSavedButNotCounted() {
		Load(Constants.LV1);
		Run("move", "touch document_secret player");
		Assert.Equal(1, PlayerPrefs.GetInt("doc"));
		Assert.Contains("spawn: explosion(Clone)", printed.ToString());
		Assert.Equal("You got the secret document, AWESOME", Text("guitxt_info"));
		// The secret document leaves the count at 1.
		Assert.Equal("Documents Left : 1", Text("guitxt_DocsLeft"));
		Run("wait 5");
		Assert.Equal("", Text("guitxt_info"));
	}

	[Fact]
	public void ShootingMakesAPortal() {
		Load(Constants.LV1);
		Run("move", "wait 1", "press Fire1");
		Assert.Contains("anim: device plays deviceshootred\nsound: device plays device_sound", printed.ToString());
		GameObject projectile = Find("projectile(Clone)");
		// The copy appears 0.2 above the device at (0.5, 1.5, 0.5). It flies at 20 along the
		// camera's +z.
		Assert.Equal("(0.50, 1.70, 0.50)", projectile.transform.position.ToString());
		Assert.Equal("(0.00, 0.00, 20.00)", projectile.rigidbody.velocity.ToString());
		Run("touch wall1 projectile(Clone)");
		Assert.Equal("Portal", Find("wall1").tag);
		Assert.Equal(Color.red, Find("wall1").renderer.material.color);
		Assert.Equal("portal1red", Find("camera").GetComponent<Crosshair>().image.name);
	}

	[Fact]
	public void PortalsAlternateAndTheOldestOfThreeGoes() {
		Load(Constants.LV1);
		Run("move");
		Shoot("wall1");
		Run("press Fire1");
		Assert.Single(Engine.scene.FindAll(go => go.name == "projectile(Clone)"));
		Shoot("wall2");
		Assert.Equal(Color.blue, Find("wall2").renderer.material.color);
		Assert.Equal("portal2", Find("camera").GetComponent<Crosshair>().image.name);
		Shoot("wall3");
		Assert.Equal("Portable", Find("wall1").tag);
		Assert.Equal(Color.white, Find("wall1").renderer.material.color);
		Assert.Equal(Color.red, Find("wall3").renderer.material.color);
		Run("touch wall3 player");
		// Entering wall3 leads to its pair wall2 at (10, 1, 10), arriving at the wall plus (1,
		// 0.8, 1).
		Assert.Equal("(11.00, 1.80, 11.00)", Find("player").transform.position.ToString());
		Run("touch wall2 player");
		Assert.Equal("(16.00, 1.80, 11.00)", Find("player").transform.position.ToString());
		// The tag search lists wall1 first: the oldest still goes, and the new pair is linked.
		Shoot("wall1");
		Assert.Equal("Portable", Find("wall2").tag);
		Run("touch wall3 player");
		// wall3 is now paired with wall1 at (5, 1, 10), so the player arrives at (6, 1.8, 11).
		Assert.Equal("(6.00, 1.80, 11.00)", Find("player").transform.position.ToString());
		Run("touch wall1 player");
		Assert.Equal("(16.00, 1.80, 11.00)", Find("player").transform.position.ToString());
	}

	[Fact]
	public void ProjectileStopsOnlyAtOtherThings() {
		Load(Constants.LV1);
		// Touching the player leaves the projectile alive. A document stops it and spawns a hit.
		Run("move", "wait 1", "press Fire1", "touch player projectile(Clone)");
		Assert.NotNull(Find("projectile(Clone)"));
		Run("touch document1 projectile(Clone)");
		Assert.Contains("spawn: hit(Clone)", printed.ToString());
		Assert.Null(Find("projectile(Clone)"));
	}

	[Fact]
	public void TravellingNeedsTwoPortals() {
		Load(Constants.LV1);
		Run("move");
		Shoot("wall1");
		Run("touch wall1 player");
		// With a single portal, the player stays at the start.
		Assert.Equal("(0.00, 1.00, 0.00)", Find("player").transform.position.ToString());
		Shoot("wall2");
		Run("touch wall1 player");
		Assert.Contains("sound: wall1 plays teleport", printed.ToString());
		Assert.Equal("(11.00, 1.80, 11.00)", Find("player").transform.position.ToString());
		Run("touch wall1 projectile(Clone)");
		// Projectiles travel through the same pair as the player.
		Assert.Equal("(11.00, 1.80, 11.00)", Find("projectile(Clone)").transform.position.ToString());
	}

	[Fact]
	public void Fire2ClearsThePortals() {
		Load(Constants.LV1);
		Run("move");
		Shoot("wall1");
		Shoot("wall2");
		Run("wait 1", "press Fire2");
		Assert.Contains("anim: device plays devicealtshoot\nsound: device plays destroyportals", printed.ToString());
		Assert.Equal("Portable", Find("wall2").tag);
		Assert.Equal(Color.white, Find("wall2").renderer.material.color);
		Assert.Equal("portal0", Find("camera").GetComponent<Crosshair>().image.name);
	}

	[Fact]
	public void CrosshairIsDrawnCentred() {
		Load(Constants.LV1);
		Assert.Equal("portal0", GUI.lastTexture.name);
		// The 32 by 32 texture is centred on the mouse: x = 400 − 16 = 384 and y = 300 − 16 = 284.
		Assert.Equal("(x:384, y:284, width:32, height:32)", GUI.lastPosition.ToString());
	}

	[Fact]
	public void PortalMenuShapesTakeTheirColour() {
		Load(Constants.MAINMENU);
		Run("click cylinder_blue");
		// The click prints the shape's sound and then its spin clip.
		Assert.Contains("sound: cylinder_blue plays cylinder_blue_sound\nanim: cylinder_blue plays cylinder_blue_spin", printed.ToString());
		Assert.Equal(Color.blue, Find("cylinder_blue").renderer.material.color);
	}
}
