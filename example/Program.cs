// Does the Unity player's part: builds each scene's objects with the fields that the Inspector
// would set, runs frames on the engine stand-in and hands typed commands to the scripts.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Builds every scene by hand through Engine.scenes and drives it from text commands. Objects come
/// out in creation order in Engine.objects, and Named, Find and Show all rely on that order.
/// </summary>
public static class Program {

	/// <summary>
	/// Base address that Menu joins to "status" and "highscore"; Scenes sets it before any scene is
	/// built.
	/// </summary>
	static string server;
	/// <summary>
	/// Objects made by Panel, and by Popup through Panel, in creation order. Show lists the ones
	/// that are visible. It is cleared whenever a scene is built, because the load has already
	/// removed the objects of the scene before.
	/// </summary>
	static List<GameObject> panels = new List<GameObject> ();
	/// <summary>
	/// The first drag after a release counts as a press (OnPointerDown); later drags count as moves
	/// (OnDrag) until "release" resets this.
	/// </summary>
	static bool fingerDown;

	public static void Main (string[] args) {
		// With no argument the scenes ask a server on the local machine at port 8000.
		Scenes (args.Length > 0 ? args[0] : "http://localhost:8000/");
		// LoadLevel only records the name. The splash objects are built at the end of the single
		// 1/60 s frame that Step runs next.
		Application.LoadLevel ("splash");
		Engine.Step (1 / 60f);
		string line;
		while (!Application.quit && (line = Console.ReadLine ()) != null) Run (line);
	}

	public static void Scenes (string serverAddress) {
		server = serverAddress;
		Engine.scenes["splash"] = () => Obj ("splash").AddComponent<splashscreen> ().nextscene = "menu";
		Engine.scenes["menu"] = Menu;
		Engine.scenes["gameplay"] = Gameplay;
	}

	static void Menu () {
		panels.Clear ();
		Obj ("online").AddComponent<DontDestroyInter> ().url = server + "status";
		Label ("score").AddComponent<scorelevel> ();
		var online = Label ("highscore").AddComponent<scorepalsu> ();
		online.highscoreonly = true;
		online.url = server + "highscore";
		// The rating panel starts shown here, but the tests expect it hidden until the third visit
		// made while online.
		Panel ("rate us", true).AddComponent<ratingprefab> ();
		var buttons = Obj ("buttons").AddComponent<pause> ();
		buttons.mainmenus = true;
		buttons.menus = "gameplay";
	}

	static void Gameplay () {
		panels.Clear ();
		var cam = Obj ("camera").AddComponent<cameracontrol> ();
		cam.gameObject.tag = "MainCamera";
		cam.kamerazoomout = Panel ("zoom-out view", true);
		cam.kamerazoomin = Panel ("zoom-in view", false);
		cam.missOBJ = Popup ("miss", false);
		cam.headshootOBJ = Popup ("headshot", true);
		cam.niceshootOBJ = Popup ("nice shot", true);
		cam.warningdekatOBJ = Popup ("warning", false);
		cam.levelupOBJ = Popup ("level up", false);
		cam.matiOBJ = Panel ("dead", false);
		cam.PANELPLAYER = Panel ("player panel", true);
		cam.PANELGAMEOVER = Panel ("game over", false);
		// The label is a child of the game-over panel, so it stays inactive, and its script
		// unwoken, until that panel is switched on.
		Label ("final score", cam.PANELGAMEOVER).AddComponent<scorepalsu> ().scorehighscore = true;
		var back = cam.PANELGAMEOVER.AddComponent<pause> ();
		back.mainmenus = true;
		back.menus = "menu";

		var player = Obj ("player");
		player.tag = "Player";
		player.AddComponent<Player> ();
		player.AddComponent<Animator> ();
		// Two enemies are made. The first is the one that Named("enemy") finds; the second starts
		// inactive and is handed to level as the spawn.
		Momo (cam);
		var spawn = Momo (cam);
		spawn.SetActive (false);
		Label ("level").AddComponent<level> ().Spawning = spawn;
		Label ("score").AddComponent<scorelevel> ();

		// Passing typeof(RectTransform) makes the transform a RectTransform. Its position of (150,
		// 150) is the screen point that pointer positions are measured from, so "drag 160 150"
		// means 10 to the right.
		var pad = new GameObject ("joystick", typeof (RectTransform));
		pad.transform.position = new Vector3 (150, 150);
		((RectTransform)pad.transform).sizeDelta = new Vector2 (150, 150);
		pad.AddComponent<Image> ();
		pad.AddComponent<ControlAnalog> ();
		// As a child of the player panel, the joystick hides and shows together with that panel.
		pad.transform.SetParent (cam.PANELPLAYER.transform);
		var knob = new GameObject ("knob", typeof (RectTransform));
		knob.AddComponent<Image> ();
		knob.transform.SetParent (pad.transform);
		var fire = Obj ("fire button", cam.PANELPLAYER);
		fire.AddComponent<cooldownbutton> ();
		fire.AddComponent<Animator> ();

		// Bullet, flash and shot start inactive. The bullet and flash serve as templates; the shot
		// is switched on by Fire.
		var bullet = Obj ("bullet");
		bullet.SetActive (false);
		bullet.tag = "pelurusniper";
		bullet.AddComponent<Peluru> ();
		bullet.AddComponent<Rigidbody> ();
		bullet.AddComponent<Collider> ().radius = 0.1f;
		var flash = Obj ("flash");
		flash.SetActive (false);
		var fade = flash.AddComponent<deaktive> ();
		fade.destroysaja = true;
		fade.berapadetik = 0.5f;
		var shot = Obj ("shot");
		shot.SetActive (false);
		var gun = shot.AddComponent<summonneweffect> ();
		gun.misile = bullet;
		gun.bulletSpawn = cam.transform;
		var summon = shot.AddComponent<PrefabSummon> ();
		summon.aktifinA = true;
		summon.prefab = flash;
		var off = shot.AddComponent<deaktive> ();
		// The shot switches itself off again, 0.3 s after each activation.
		off.target = shot;
		off.berapadetik = 0.3f;

		var arrow = Obj ("arrow");
		arrow.transform.position = new Vector3 (0, 0, 150);
		// The arrow starts 150 ahead on z and follows the camera.
		arrow.AddComponent<FollowObject> ().target = cam.transform;
		Panel ("pause", false).AddComponent<pause> ().menus = "menu";
	}

	static GameObject Obj (string name, GameObject parent = null) {
		var o = new GameObject (name);
		// With no parent this passes null, which leaves the object at the root without moving it.
		o.transform.SetParent (parent?.transform);
		return o;
	}

	static GameObject Label (string name, GameObject parent = null) {
		var o = Obj (name, parent);
		o.AddComponent<Text> ();
		return o;
	}

	static GameObject Panel (string name, bool active) {
		var o = Obj (name);
		// This is set before any component is added. Behaviours added afterwards are not woken
		// until the panel becomes active in the hierarchy.
		o.SetActive (active);
		panels.Add (o);
		return o;
	}

	static GameObject Popup (string name, bool animated) {
		var o = Panel (name, false);
		o.AddComponent<sadetikhilang> ();
		if (animated) {
			o.AddComponent<Animator> ();
			o.AddComponent<resetanim> ();
		}
		return o;
	}

	// An enemy with its head, closing in on the player and turning as the camera does.
	static GameObject Momo (cameracontrol cam) {
		var o = Obj ("enemy");
		o.tag = "momo";
		var enemy = o.AddComponent<Enemy> ();
		enemy.target = cam.transform;
		enemy.WARNING = cam.warningdekatOBJ;
		o.AddComponent<Animator> ();
		o.AddComponent<Collider> ().radius = 1;
		var head = Obj ("head");
		head.tag = "kepala";
		head.transform.position = new Vector3 (0, 1.5f);
		head.AddComponent<Collider> ();
		head.transform.SetParent (o.transform);
		return o;
	}

	/// <summary>
	/// Includes inactive objects. When nothing matches, First throws InvalidOperationException,
	/// which Run reports as "not a command here".
	/// </summary>
	public static GameObject Named (string name) => Engine.objects.First (o => o.name == name);

	/// <summary>The first T on an object that is shown; none throws, as its button cannot be pressed.</summary>
	public static T Find<T> () => Engine.objects.Where (o => o.activeInHierarchy).Select (o => o.GetComponent<T> ()).First (c => c != null);

	/// <summary>Runs one command line, then prints what a player would see.</summary>
	public static void Run (string line) {
		// The appended "" gives every line at least one word. A blank line then reaches the
		// default case, and "wait" with no number fails in float.Parse with a FormatException
		// instead of an index error. "key D" with no seconds still throws
		// IndexOutOfRangeException.
		var w = line.Split (' ', StringSplitOptions.RemoveEmptyEntries).Append ("").ToArray ();
		try {
			switch (w[0]) {
			case "wait":
				Engine.Step (float.Parse (w[1]));
				break;
			case "key":
				// A name that is not a KeyCode makes First throw InvalidOperationException.
				var key = Enum.GetValues<KeyCode> ().First (k => k.ToString () == w[1]);
				float seconds = float.Parse (w[2]);
				// The key is held for every frame of the step. Once it is removed, the next
				// frame's Input.NextFrame reports it as released.
				Input.held.Add (key);
				Engine.Step (seconds);
				Input.held.Remove (key);
				break;
			case "drag":
				var finger = new PointerEventData { position = new Vector2 (float.Parse (w[1]), float.Parse (w[2])) };
				if (fingerDown) Find<ControlAnalog> ().OnDrag (finger);
				else Find<ControlAnalog> ().OnPointerDown (finger);
				fingerDown = true;
				break;
			case "release":
				Find<ControlAnalog> ().OnPointerUp (new PointerEventData ());
				fingerDown = false;
				break;
			case "press":
				// The scene name is put in front, so "press exit" becomes "menu exit" or "gameplay
				// exit", and a word that is unknown in the current scene throws FormatException.
				Button (Application.loadedLevelName + " " + w[1]) ();
				break;
			default:
				throw new FormatException ();
			}
		} catch (Exception e) when (e is FormatException || e is InvalidOperationException || e is IndexOutOfRangeException) {
			Console.WriteLine ("not a command here: " + line);
			return;
		}
		Show ();
	}

	/// <summary>
	/// The lookup itself throws for an unknown name, before any action runs.
	/// </summary>
	static Action Button (string name) => name switch {
		"menu play" => () => Find<pause> ().Menu (),
		"menu rateus" => () => Find<pause> ().RATEUS (),
		"menu rate" => () => Find<ratingprefab> ().KLIKRATE (),
		"menu exit" or "gameplay exit" => () => Find<pause> ().EXIT (),
		"gameplay fire" => Fire,
		"gameplay zoom" => () => Find<cameracontrol> ().ZOOMINOUT (),
		"gameplay fast" => () => Find<cameracontrol> ().SPEEDUPKLIK (),
		"gameplay slow" => () => Find<cameracontrol> ().SPEEDUPKLIKOUT (),
		"gameplay pause" => () => Named ("pause").SetActive (true),
		"gameplay resume" => () => Named ("pause").SetActive (false),
		"gameplay retry" => () => Find<pause> ().RETRY (),
		"gameplay menu" => () => Find<pause> ().Menu (),
		_ => throw new FormatException ()
	};

	/// <summary>
	/// The cooldown button, the player, the camera and then the shot object are triggered in that
	/// order, within the same command and before any frame runs.
	/// </summary>
	static void Fire () {
		Find<cooldownbutton> ().USESKILL ();
		Find<Player> ().TEMBAK ();
		Find<cameracontrol> ().TEMBAK ();
		Named ("shot").SetActive (true);
	}

	static void Show () {
		Console.WriteLine ($"{Application.loadedLevelName} at {Time.time:F2} s");
		foreach (var o in Engine.objects.Where (o => o.activeInHierarchy)) {
			var text = o.GetComponent<Text> ();
			// Line breaks in a label are printed as " / " so that each object stays on one line.
			if (text != null) Console.WriteLine ($"  {o.name}: {text.text.Replace ("\n", " / ")}");
			if (o.tag == "momo") Console.WriteLine ("  enemy at " + o.transform.position);
		}
		var shown = panels.Where (p => p.activeInHierarchy).Select (p => p.name);
		Console.WriteLine ("  shown: " + string.Join (", ", shown));
		// In the menu there is no object tagged MainCamera, so no camera line is printed.
		var cam = GameObject.FindWithTag ("MainCamera");
		if (cam != null) Console.WriteLine ("  camera forward " + cam.transform.forward);
	}
}
