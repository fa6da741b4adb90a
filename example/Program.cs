// The host's part that the engine plays: builds each scene's objects in code (art and sounds are
// named blank placeholders), reads the player's commands from standard input and runs frames.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Hosts the scripts. Main reads command lines until a script quits or input ends. Run turns each
/// line into input state or messages and then runs frames. Build is handed to the engine as its
/// builder, so every Engine.Load calls back here to make that scene's objects.
/// </summary>
public static class Program {
	/// <summary>
	/// Seconds per frame. The wait command divides by it: "wait 1" gives Round(1 / 0.1) = 10
	/// frames, and "wait 0.04" rounds to 0, so no frame runs.
	/// </summary>
	public const float FRAME = 0.1f;
	/// <summary>
	/// The only names press accepts; any other name is reported as "no button named ..." and runs
	/// no frame.
	/// </summary>
	static readonly string[] buttons = { "Fire1", "Fire2", "Pause" };

	public static void Main() {
		// This must be set before Load, which calls builder(level) to fill the scene.
		Engine.builder = Build;
		// Centres the mouse: (400, 300, 0) on the 800 by 600 screen.
		Input.mousePosition = new Vector3(Screen.width / 2, Screen.height / 2, 0);
		Engine.Load(Constants.MAINMENU);
		// One frame so Start and the first Update run before the first command is read.
		Engine.Frame(FRAME);
		string line;
		while(!Engine.quit && (line = Console.ReadLine()) != null) {
			Run(line);
		}
	}

	// One typed command; each runs one frame but show, and wait runs as many as its seconds take.
	public static void Run(string line) {
		// Empty entries are dropped, so repeated spaces are harmless and a blank line returns
		// without running a frame.
		string[] word = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if(word.Length == 0) return;
		int frames = 1;
		try {
			switch(word[0]) {
			case "wait":
				// For example, "wait 30.2" gives 302 frames. A missing or non-numeric argument
				// lands in the catch below as a bad command.
				frames = (int) Math.Round(float.Parse(word[1]) / FRAME);
				break;
			case "move":
				// Both axes stay at 1 only for the next frame, because the loop below clears them
				// after each frame. "wait" frames therefore run with no movement.
				Input.axes["Horizontal"] = Input.axes["Vertical"] = 1;
				break;
			case "press":
				if(!buttons.Contains(word[1])) throw new KeyNotFoundException("no button named " + word[1]);
				// The button is held for one frame only, since it is cleared with the axes.
				Input.buttons.Add(word[1]);
				break;
			// The message reaches every script on the object at once, before the frame that
			// follows.
			case "hover": Named(word[1]).SendMessage("OnMouseOver"); break;
			case "leave": Named(word[1]).SendMessage("OnMouseExit"); break;
			case "click": Named(word[1]).SendMessage("OnMouseDown"); break;
			case "touch":
				// Each object gets OnTriggerEnter with the other's collider, the first-named
				// object first. An object made by Text has no Collider, so null is passed.
				GameObject go = Named(word[1]), other = Named(word[2]);
				go.SendMessage("OnTriggerEnter", other.GetComponent<Collider>());
				other.SendMessage("OnTriggerEnter", go.GetComponent<Collider>());
				break;
			case "put":
				Named(word[1]).transform.position = new Vector3(float.Parse(word[2]), float.Parse(word[3]), float.Parse(word[4]));
				break;
			case "show":
				// Show prints the state and returns early, so no frame runs.
				Show(Named(word[1]));
				return;
			default:
				Engine.Say("unknown command: " + line);
				return;
			}
		} catch(KeyNotFoundException e) {
			Engine.Say(e.Message);
			return;
		} catch(Exception e) when(e is FormatException || e is IndexOutOfRangeException) {
			Engine.Say("bad command: " + line);
			return;
		}
		// The loop stops early once a script quits.
		for(; frames > 0 && !Engine.quit; frames--) {
			bool loaded = Engine.Frame(FRAME);
			// Clearing after every frame limits a move or press to exactly one frame.
			Input.axes.Clear();
			Input.buttons.Clear();
			// A scene loaded at the end of a frame is shown after its own first frame.
			if(loaded) Engine.Frame(FRAME);
		}
	}

	/// <summary>
	/// Returns the first object with exactly that name, in scene order. A missing name throws,
	/// which Run reports.
	/// </summary>
	static GameObject Named(string name) {
		GameObject go = GameObject.Find(name);
		if(go == null) throw new KeyNotFoundException("no object named " + name);
		return go;
	}

	/// <summary>
	/// Colour, text and drawing are added only when the object has that component. GUI.lastTexture
	/// is reset before each frame's OnGUI, so "drew nothing" means nothing drew in the last frame.
	/// </summary>
	static void Show(GameObject go) {
		string shown = go.name + ": tag " + go.tag + ", position " + go.transform.position;
		if(go.renderer != null) shown += ", colour " + go.renderer.material.color;
		if(go.guiText != null) shown += ", text \"" + go.guiText.text + "\"";
		if(go.GetComponent<Camera>() != null) shown += ", drew " + (GUI.lastTexture == null ? "nothing" : GUI.lastTexture + " at " + GUI.lastPosition);
		Engine.Say(shown);
	}

	// A scene object with what the scripts ask of it: a collider, renderer, sound and clips.
	static GameObject Make(string name, float x, float y, float z, params string[] clips) {
		GameObject go = new GameObject(name);
		go.transform.position = new Vector3(x, y, z);
		go.AddComponent<Collider>();
		go.AddComponent<Renderer>();
		// Every object gets a sound named after itself, such as "terrain_sound".
		go.AddComponent<AudioSource>().clip = new AudioClip(name + "_sound");
		go.AddComponent<Animation>();
		foreach(string clip in clips) go.animation.AddClip(new AnimationClip(clip), clip);
		// The first clip becomes the default one, which Play() with no name plays. With no clips
		// the default stays null, and Play() returns false.
		if(clips.Length > 0) go.animation.clip = go.animation[clips[0]].clip;
		return go;
	}

	static void Text(string name) {
		new GameObject(name).AddComponent<GUIText>();
	}

	/// <summary>
	/// The "MainCamera" tag lets Camera.main find this object as the first with that tag.
	/// </summary>
	static GameObject MainCamera(float x, float y, float z, params string[] clips) {
		GameObject camera = Make("camera", x, y, z, clips);
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		return camera;
	}

	/// <summary>
	/// The index picks the scene: MAINMENU builds the menu, and other indices up to LV3 build a
	/// game level. Any index above LV3 gets the one-label screen that leads back to the menu.
	/// </summary>
	public static void Build(int level) {
		if(level == Constants.MAINMENU) {
			BuildMenu();
		} else if(level <= Constants.LV3) {
			BuildLevel(level);
		} else {
			Make("3dtxt_GoMenu", 0, 1, 0, "3dtxt").AddComponent<MenuStateChange>();
			Text("guitxt_Tooltip");
			MainCamera(0, 1, -10);
		}
	}

	static void BuildMenu() {
		new GameObject("achievements").AddComponent<Achievements>();
		AudioClip song = new AudioClip("rambo_song");
		// One explosion prefab, kept out of the scene, is shared by every menu item.
		GameObject explosion = Engine.Prefab("explosion");
		string[] items = { "Start", "Restart", "Achievements", "Howtoplay", "Exit", "BackHowtoplay", "BackAchievements",
			"Afinishlv1", "Afinishlv2", "Afinishlv3", "Asecretdoc", "Adie" };
		foreach(string item in items) {
			// Each item object is named "3dtxt_" plus the item, for example "3dtxt_Start". Each
			// gets the same clip and script.
			MenuStateChange menu = Make("3dtxt_" + item, 0, 1, 0, "3dtxt").AddComponent<MenuStateChange>();
			menu.rambo = song;
			menu.explosion = explosion;
		}
		// The Start label's clip carries an animation event that plays the crowd.
		GameObject.Find("3dtxt_Start").animation["3dtxt"].clip.onPlay = go => go.SendMessage("execSound", new AudioClip("people"));
		Text("guitxt_Tooltip");
		Make("DocumentSecret", 19, -10, 24);
		Make("terrain", 0, 0, 0);
		string[] views = { "cameraachievements", "uncameraachievements", "camerahowtoplay", "uncamerahowtoplay" };
		GameObject camera = MainCamera(0, 1, -10, views);
		// Each camera clip ends at its view: the achievements one at x = 17.
		for(int i = 0; i < views.Length; i++) {
			// The views map to x = 17, 0, -17 and 0 in order.
			float x = new[] { 17, 0, -17, 0 }[i];
			// x is a fresh local on each pass, so each closure keeps its own value. Capturing i
			// would see its final value 4 and index past the array.
			camera.animation[views[i]].clip.onPlay = go => go.transform.position = new Vector3(x, 1, -10);
		}
		foreach(string shape in new[] { "cube_red", "cube_blue", "cylinder_red", "cylinder_blue", "sphere_red", "sphere_blue" }) {
			Make(shape, 0, 0, 5, shape + "_spin").AddComponent<PortalMenu>();
		}
	}

	static void BuildLevel(int level) {
		// Instantiate copies the prefab's tag and components. Every projectile(Clone) is therefore
		// tagged "Projectile" and carries a Collider, Rigidbody and Projectile.
		GameObject projectile = Engine.Prefab("projectile");
		projectile.tag = "Projectile";
		projectile.AddComponent<Collider>();
		projectile.AddComponent<Rigidbody>();
		projectile.AddComponent<Projectile>().hitProjectile = Engine.Prefab("hit");
		GameObject explosion = Engine.Prefab("explosion");

		GameObject player = Make("player", 0, 1, 0);
		player.tag = "Player";
		ControlIngame control = player.AddComponent<ControlIngame>();
		control.boo = new AudioClip("boo");
		control.ovation = new AudioClip("ovation");
		control.scream = new AudioClip("scream");
		player.AddComponent<CharacterMotor>();
		Shooter shooter = player.AddComponent<Shooter>();
		shooter.projectilePrefab = projectile;
		shooter.destroyPortals = new AudioClip("destroyportals");
		Make("device", 0.5f, 1.5f, 0.5f, "deviceshootred", "deviceshootblue", "devicealtshoot");

		// At eye height 1.6 with identity rotation, the camera faces +z.
		Crosshair crosshair = MainCamera(0, 1.6f, 0).AddComponent<Crosshair>();
		// portal0 is both the starting image and the same object held in portal0.
		crosshair.portal0 = crosshair.image = new Texture("portal0", 32, 32);
		crosshair.portal1red = new Texture("portal1red", 32, 32);
		crosshair.portal1blue = new Texture("portal1blue", 32, 32);
		crosshair.portal2 = new Texture("portal2", 32, 32);
		Text("guitxt_DocsLeft");
		Text("guitxt_TimeLeft");
		Text("guitxt_info");

		// Indexed by level: level 1 gets 1 document, level 2 gets 4 and level 3 gets 6.
		int documents = new[] { 0, 1, 4, 6 }[level];
		// One extra pass makes the secret document. Level 1 makes document1 at x = 3 and
		// document_secret at x = 6.
		for(int i = 1; i <= documents + 1; i++) {
			Document document = Make(i > documents ? "document_secret" : "document" + i, 3 * i, 1, 5).AddComponent<Document>();
			document.isSecret = i > documents;
			document.explosion = explosion;
			document.got = new AudioClip("got");
		}
		Make("acid", 0, 0, 20).AddComponent<AcidFloor>().frying = new AudioClip("frying");
		for(int i = 1; i <= 3; i++) {
			// The walls sit at x = 5, 10 and 15, z = 10.
			GameObject wall = Make("wall" + i, 5 * i, 1, 10, "portalopen");
			wall.tag = "Portable";
			Portal portal = wall.AddComponent<Portal>();
			// Each wall gets its own portal explosion prefab.
			portal.explosionProjectile = Engine.Prefab("portalexplosion");
			portal.teletransport = new AudioClip("teleport");
		}
	}
}
