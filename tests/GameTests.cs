/*
 * Drives the game without a display. Each test rebuilds a scene through Program.Scenes, advances
 * 1/60 s frames with Engine.Step, sends commands through Program.Run and checks objects, script
 * statics, PlayerPrefs and the ad counters. A local HttpListener answers the status and high-score
 * requests. Load wipes static state before each test, which only holds because tests never
 * overlap.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The scripts keep static state, so the tests run one at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

public class GameTests {

	/// <summary>
	/// Initialised once, on the class's first use. The listener then serves for the rest of the
	/// test run.
	/// </summary>
	static readonly string online = Serve (FreeAddress ());
	static StringWriter log;

	static string FreeAddress () {
		// Port 0 lets the system pick a free port. The listener is stopped again, so the address
		// has nothing behind it until Serve claims it.
		var l = new TcpListener (IPAddress.Loopback, 0);
		l.Start ();
		var address = $"http://127.0.0.1:{((IPEndPoint)l.LocalEndpoint).Port}/";
		l.Stop ();
		return address;
	}

	// The game's server: "aktif" for the status, a number for the online high score.
	static string Serve (string address) {
		var listener = new HttpListener ();
		listener.Prefixes.Add (address);
		listener.Start ();
		// The loop never ends. GetContext blocks on a background thread until the next request
		// arrives.
		Task.Run (() => {
			for (;;) {
				var c = listener.GetContext ();
				// Every path other than /status, including /highscore, gets "12800".
				c.Response.OutputStream.Write (Encoding.UTF8.GetBytes (c.Request.Url.AbsolutePath == "/status" ? "aktif" : "12800"));
				c.Response.Close ();
			}
		});
		return address;
	}

	// A fresh start: no objects, the scripts' statics and the stand-ins' records cleared, then the scene.
	static void Load (string scene, string server = null) {
		Engine.objects.Clear ();
		// Sets every static field of every MonoBehaviour subclass in the scripts' assembly back to
		// null; value-type fields become 0 or false.
		foreach (var t in typeof (level).Assembly.GetTypes ().Where (t => t.IsSubclassOf (typeof (MonoBehaviour))))
			foreach (var f in t.GetFields (BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)) f.SetValue (null, null);
		AdmobVNTIS.bannerShown = false;
		AdmobVNTIS_Interstitial.shown = 0;
		Application.quit = false;
		Time.timeScale = 1;
		// This also overwrites the prefs file, so saved values never carry over between tests.
		PlayerPrefs.DeleteAll ();
		// Captures output such as the "open <url>" lines, which later asserts search.
		Console.SetOut (log = new StringWriter ());
		Program.Scenes (server ?? online);
		Application.LoadLevel (scene);
		// One frame builds the scene at its end. The new behaviours wake only on the next frame.
		Engine.Step (1 / 60f);
	}

	static void Reload (string scene) {
		Application.LoadLevel (scene);
		// 0.1 s is six frames: the scene is built at the end of the first, and five more frames
		// let it start.
		Engine.Step (0.1f);
	}

	static GameObject Named (string name) => Program.Named (name);
	static string Text (string name) => Named (name).GetComponent<Text> ().text;
	static bool Shown (string name) => Named (name).activeSelf;

	static float Yaw () {
		var forward = Program.Find<cameracontrol> ().transform.forward;
		// Heading about the vertical axis in degrees: forward (0, 0, 1) gives 0, and a positive
		// yaw means turning toward +x.
		return MathF.Atan2 (forward.x, forward.z) * 180 / MathF.PI;
	}

	// Puts the scene's first enemy where the shot goes, or beside it, and fires.
	static void Shoot (Vector3 at, float wait = 1.4f) {
		// Named returns the first enemy, which is the active one; the spawn copy was made after
		// it.
		Named ("enemy").transform.position = at;
		Program.Run ("press fire");
		Engine.Step (wait);
	}

	[Fact]
	public void SplashLoadsTheMenuAfterTwoSeconds () {
		Load ("splash");
		// 1.9 s is 114 frames; the menu follows within the next 12.
		Engine.Step (1.9f);
		Assert.Equal ("splash", Application.loadedLevelName);
		Engine.Step (0.2f);
		Assert.Equal ("menu", Application.loadedLevelName);
	}

	[Fact]
	public void OnlineStatusStartsTheAdCycleThatOutlivesSceneLoads () {
		Load ("menu");
		// The first poll of the status fails; its retry alone goes on.
		var status = Program.Find<DontDestroyInter> ();
		Engine.Step (1 / 60f);
		status.url = FreeAddress ();
		Engine.Step (1 / 60f);
		status.url = online + "status";
		Engine.Step (9.8f);
		Assert.True (DontDestroyInter.onlineatautidak);
		Assert.Equal (0, AdmobVNTIS_Interstitial.shown);
		Engine.Step (0.4f);
		Assert.Equal (1, AdmobVNTIS_Interstitial.shown);
		Reload ("menu");
		// The status object survives the load and no second copy appears.
		Assert.Single (Engine.objects, o => o.GetComponent<DontDestroyInter> () != null);
		// Counting from the status fix, the steps add up to 10.2, then 10.3 after the reload, then
		// 120.1, 129.9 and 130.3 s. The third ad therefore falls 120 s after the window of the
		// first.
		Engine.Step (109.8f);
		Assert.Equal (2, AdmobVNTIS_Interstitial.shown);
		Engine.Step (9.8f);
		Assert.Equal (2, AdmobVNTIS_Interstitial.shown);
		Engine.Step (0.4f);
		Assert.Equal (3, AdmobVNTIS_Interstitial.shown);
	}

	[Fact]
	public void WithoutTheServerTheMenuStaysOfflineWithNoAdsNorRateUs () {
		var offline = FreeAddress ();
		Load ("menu", offline);
		// These are three offline visits to the menu, the same number that shows the rating panel
		// when online.
		Reload ("menu");
		Reload ("menu");
		Engine.Step (15);
		Assert.False (DontDestroyInter.onlineatautidak);
		Assert.Equal (0, AdmobVNTIS_Interstitial.shown);
		Assert.EndsWith ("ONLINE HIGHSCORE : \nneed internet", Text ("highscore"));
		Assert.False (Shown ("rate us"));
		// The server comes up: both polls still run and find it.
		Serve (offline);
		Engine.Step (0.1f);
		Assert.True (DontDestroyInter.onlineatautidak);
		Assert.EndsWith ("ONLINE HIGHSCORE : \n12800", Text ("highscore"));
	}

	[Fact]
	public void HighScorePanelsShowTheSavedAndTheOnlineScore () {
		Load ("menu");
		// Set after Load, because Load's DeleteAll would erase it.
		PlayerPrefs.SetInt ("savehighscore", 900);
		Engine.Step (0.2f);
		Assert.Equal ("YOUR HIGHSCORE : \n 900\n\n ONLINE HIGHSCORE : \n12800", Text ("highscore"));
		Reload ("gameplay");
		scorelevel.score = 300;
		// Switching the panel on also wakes its "final score" child.
		Named ("game over").SetActive (true);
		Engine.Step (0.1f);
		Assert.Equal ("SCORE : 300\nHIGHSCORE : 900", Text ("final score"));
	}

	[Fact]
	public void RateUsShowsOnTheThirdOnlineVisitUntilRated () {
		Load ("menu");
		Engine.Step (0.1f);
		Assert.False (Shown ("rate us"));
		Reload ("menu");
		Assert.False (Shown ("rate us"));
		Reload ("menu");
		Assert.True (Shown ("rate us"));
		Program.Run ("press rate");
		Assert.Contains ("open https://play.google.com/store/apps/details?id=" + Application.identifier, log.ToString ());
		Reload ("menu");
		Assert.False (Shown ("rate us"));
	}

	[Fact]
	public void PausePanelFreezesTimeAndItsButtonsWork () {
		Load ("gameplay");
		Engine.Step (0.1f);
		Program.Run ("press pause");
		Assert.Equal (0, Time.timeScale);
		Assert.True (AdmobVNTIS.bannerShown);
		Program.Run ("press resume");
		Assert.Equal (1, Time.timeScale);
		Assert.False (AdmobVNTIS.bannerShown);

		Program.Run ("press pause");
		var panel = Named ("pause");
		Program.Run ("press retry");
		Assert.Equal (1, AdmobVNTIS_Interstitial.shown);
		// The retry takes between 0.45 and 0.55 s, after which a new pause panel replaces the old
		// one.
		Engine.Step (0.45f);
		Assert.Same (panel, Named ("pause"));
		Engine.Step (0.1f);
		Assert.NotSame (panel, Named ("pause"));

		Program.Run ("press pause");
		Program.Run ("press menu");
		Engine.Step (0.6f);
		Assert.Equal ("menu", Application.loadedLevelName);
		Program.Run ("press rateus");
		Assert.Contains ("open https://play.google.com/store/apps/details?id=", log.ToString ());
		Program.Run ("press exit");
		Assert.True (Application.quit);
	}

	[Fact]
	public void KeysTurnTheCameraByZoomAndSpeedUp () {
		Load ("gameplay");
		Engine.Step (0.1f);
		Program.Run ("key D 1");
		// Zoomed out, the camera turns 30° per second. Zoomed in it turns 3, and with speed-up 12.
		// After the shot zooms back out, 0.5 s of A goes from 45 to -15, which is 120° per second.
		Assert.Equal (30, Yaw (), 2);
		Program.Run ("press zoom");
		Assert.True (Shown ("zoom-in view"));
		Assert.False (Shown ("zoom-out view"));
		Program.Run ("key D 1");
		Assert.Equal (33, Yaw (), 2);
		Program.Run ("press fast");
		Program.Run ("key D 1");
		Assert.Equal (45, Yaw (), 2);
		Program.Run ("press fire");
		Assert.True (Shown ("zoom-out view"));
		Program.Run ("key A 0.5");
		Assert.Equal (-15, Yaw (), 2);
	}

	[Fact]
	public void JoystickDragPastTheThresholdTurnsTheCamera () {
		Load ("gameplay");
		Engine.Step (0.1f);
		var pad = Program.Find<ControlAnalog> ();
		Program.Run ("drag 160 150");
		Engine.Step (0.5f);
		Assert.False (cameracontrol.kanan);
		Assert.Equal (0, Yaw (), 2);
		// The drag at 160 is 10 right of the pad at 150, giving 2 × 10 / 150 ≈ 0.13, too little to
		// turn. The drag at 300 is 150 right, and the value stops at 1.
		Assert.Equal (2 * 10 / 150f, pad.Horizontal (), 4);
		Program.Run ("drag 300 150");
		Engine.Step (1);
		Assert.True (cameracontrol.kanan);
		Assert.InRange (Yaw (), 29, 30.1f);
		Assert.Equal (1, pad.Horizontal ());
		Program.Run ("release");
		Engine.Step (0.1f);
		Assert.False (cameracontrol.kanan);
		Assert.Equal (0, pad.Horizontal ());
		// With no finger down, the pad follows the keys. Input.held is static and Load does not
		// clear it, so it is emptied here.
		Input.held.Add (KeyCode.W);
		Assert.Equal (1, pad.Vertical ());
		Input.held.Clear ();
	}

	[Fact]
	public void BodyShotsAndHeadshotsScoreAndMissesCost () {
		Load ("gameplay");
		Engine.Step (0.1f);
		Named ("enemy").transform.position = new Vector3 (0, 0, 20);
		Program.Run ("press fire");
		var bullet = Engine.objects.Last (o => o.tag == "pelurusniper");
		// With the camera facing +z, the bullet leaves at 90 per second along z.
		Assert.Equal (90, bullet.GetComponent<Rigidbody> ().velocity.z, 3);
		Assert.Single (Engine.objects, o => o.name == "flash" && o.activeSelf);
		Assert.Contains ("tembak", Named ("player").GetComponent<Animator> ().triggers);
		Assert.Contains ("klik", Named ("fire button").GetComponent<Animator> ().triggers);
		Engine.Step (0.5f);
		Assert.Equal (100, scorelevel.score);
		Assert.True (Shown ("nice shot"));
		Engine.Step (0.9f);

		// Lowering the enemy by 1.5 brings its head, 1.5 above, onto the line of fire. The score
		// goes from 100 to 500.
		Shoot (new Vector3 (0, -1.5f, 20), 0.5f);
		Assert.Equal (500, scorelevel.score);
		Assert.True (Shown ("headshot"));
		Engine.Step (0.9f);

		// An enemy far to the side costs 100, between 0.9 and 1.1 s after the shot.
		Shoot (new Vector3 (50, 0, 0), 0.9f);
		Assert.Equal (500, scorelevel.score);
		Engine.Step (0.2f);
		Assert.Equal (400, scorelevel.score);
		Assert.True (Shown ("miss"));
	}

	[Fact]
	public void PopupsShowOncePerEventAndTimersSwitchOff () {
		Load ("gameplay");
		Engine.Step (0.1f);
		var popup = Named ("headshot");
		// The popup takes the flag within one frame and hides between 0.55 and 0.65 s later.
		cameracontrol.headshoot = true;
		Engine.Step (1 / 60f);
		Assert.True (popup.activeSelf);
		Assert.False (cameracontrol.headshoot);
		Engine.Step (0.55f);
		Assert.True (popup.activeSelf);
		Engine.Step (0.1f);
		Assert.False (popup.activeSelf);
		// The second event shows the popup again and hides it within 0.7 s, which adds the second
		// "back".
		cameracontrol.headshoot = true;
		Engine.Step (0.7f);
		Assert.False (popup.activeSelf);
		Assert.Equal (new[] { "back", "back" }, popup.GetComponent<Animator> ().triggers);

		// The shot is still on after 0.25 s but off by 0.35 s; the flash it made is gone by 0.55
		// s.
		Shoot (new Vector3 (50, 0, 0), 0.25f);
		Assert.True (Shown ("shot"));
		Engine.Step (0.1f);
		Assert.False (Shown ("shot"));
		Assert.Contains (Engine.objects, o => o.name == "flash" && o.activeSelf);
		Engine.Step (0.2f);
		Assert.DoesNotContain (Engine.objects, o => o.name == "flash" && o.activeSelf);
	}

	[Fact]
	public void EnemyClosesInKillsThePlayerAndRespawnsWhenShot () {
		Load ("gameplay");
		Engine.Step (0.1f);
		var enemy = Named ("enemy");
		Shoot (new Vector3 (0, 0, 20), 0.5f);
		Assert.Contains ("mati", enemy.GetComponent<Animator> ().triggers);
		Assert.Equal (0, level.jumlahkill);
		// The kill is counted between 0.5 and 1.3 s after the shot, and only once.
		Engine.Step (0.8f);
		Assert.Equal (1, level.jumlahkill);
		Assert.NotEqual (20, enemy.transform.position.z);
		Engine.Step (1);
		Assert.Equal (1, level.jumlahkill);

		// From 12 away, the warning appears between 1.2 and 1.5 s. The enemy stops at a distance
		// between 0.9 and 1, the death panel comes between 4.5 and 6.5 s, and the game-over panel
		// between 3.6 and 4.1 s after that.
		enemy.transform.position = new Vector3 (0, 0, 12);
		Engine.Step (1.2f);
		Assert.False (Shown ("warning"));
		Engine.Step (0.3f);
		Assert.True (Shown ("warning"));
		Engine.Step (3);
		Assert.InRange (enemy.transform.position.magnitude, 0.9f, 1);
		Assert.False (Shown ("dead"));
		Engine.Step (2);
		Assert.True (Shown ("dead"));
		Assert.False (Shown ("player panel"));
		Engine.Step (3.6f);
		Assert.False (Shown ("game over"));
		Engine.Step (0.5f);
		Assert.True (Shown ("game over"));

		Program.Run ("press retry");
		Engine.Step (0.6f);
		Assert.False (Shown ("dead"));
	}

	[Fact]
	public void ArrowFollowsThePlayerAndWarnsWithinEight () {
		Load ("gameplay");
		Engine.Step (0.1f);
		Named ("enemy").SetActive (false);
		var arrow = Named ("arrow");
		Engine.Step (1);
		// Starting 150 away, after 1 s the arrow is 146.5 to 147.2 from the origin.
		Assert.InRange (arrow.transform.position.magnitude, 146.5f, 147.2f);
		// Placed 9 away, the arrow raises the warning between 0.2 and 0.5 s later.
		arrow.transform.position = new Vector3 (0, 0, 9);
		Engine.Step (0.2f);
		Assert.False (Shown ("warning"));
		Engine.Step (0.3f);
		Assert.True (Shown ("warning"));
	}

	[Fact]
	public void FourKillsBringLevelTwoAndLevelThreeNeedsEightMore () {
		Load ("gameplay");
		Engine.Step (0.1f);
		// Each shot waits 1.4 s, long enough for the kill to count before the next one.
		for (int i = 0; i < 4; i++) Shoot (new Vector3 (0, 0, 20));
		Assert.Equal ("LEVEL 2", Text ("level"));
		Assert.Equal (Vector3.zero, Named ("level").transform.position);
		Assert.Equal (1400, scorelevel.score);
		Assert.True (Shown ("level up"));
		Assert.Equal (2, Engine.objects.Count (o => o.tag == "momo" && o.activeSelf));
		level.jumlahkill = 7;
		Engine.Step (0.1f);
		Assert.Equal ("LEVEL 2", Text ("level"));
		// Level 3 needs the eighth kill; seven is not enough.
		level.jumlahkill = 8;
		Engine.Step (0.1f);
		Assert.Equal ("LEVEL 3", Text ("level"));
	}

	[Fact]
	public void ScoreShowsAndOnlyAHigherScoreIsSaved () {
		Load ("gameplay");
		// Set after Load, so the saved 50 survives the clearing and is then overtaken by 100.
		PlayerPrefs.SetInt ("savehighscore", 50);
		Engine.Step (0.1f);
		Assert.Equal (50, PlayerPrefs.GetInt ("savehighscore", 0));
		Shoot (new Vector3 (0, 0, 20), 0.5f);
		Assert.Equal ("100", Text ("score"));
		Assert.Equal (100, PlayerPrefs.GetInt ("savehighscore", 0));
		Reload ("gameplay");
		Assert.Equal ("0", Text ("score"));
		// The higher score carries over into the reloaded scene, while the shown score starts
		// again at 0.
		Assert.Equal (100, scorelevel.highscore);
	}
}
