/*
 * Turns the camera from the WASD keys and turns static event flags set by other scripts into UI.
 * Each one-shot flag activates its object and is then cleared, and levelup also adds 1000 to
 * scorelevel.score. mati hides the cameras and player panel and shows the game-over panel four
 * seconds later. The zoom button toggles between two camera objects and a slower turn rate, and
 * the speed-up buttons multiply the turn rate by 4.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Camera-Control/Mouse Look")]

public class cameracontrol : MonoBehaviour {

	/// <summary>
	/// atas, kanan, kiri and bawah track the W, D, A and S keys; the other flags are one-shot
	/// events that Update clears after showing their object.
	/// </summary>
	public static bool atas;
	public static bool kanan;
	public static bool kiri;
	public static bool bawah;
	public static bool miss;
	public static bool headshoot;
	public static bool niceshoot;
	public static bool warningdekat;
	public static bool levelup;
	public static bool mati;

	public GameObject kamerazoomin;
	public GameObject kamerazoomout;
	public GameObject missOBJ;
	public GameObject headshootOBJ;
	public GameObject niceshootOBJ;
	public GameObject warningdekatOBJ;
	public GameObject levelupOBJ;
	public GameObject matiOBJ;
	public GameObject PANELPLAYER;
	public GameObject PANELGAMEOVER;
	private bool zoominout;
	private float SpeedUp = 1f;

	void Start(){
		zoominout = false;
	}

	/// <summary>
	/// Clears the death and direction flags each time the object is enabled, so a new round starts
	/// unrotated by stale input; the other event flags are not reset here.
	/// </summary>
	void OnEnable () {
		mati = false;
		zoominout = false;
		atas = false;
		kiri = false;
		kanan = false;
		bawah = false;
		AdmobVNTIS._hideBanner ();
	}


	void Update () {

		// GetKey sets the flag on every held frame and GetKeyUp clears it on release, so each flag
		// follows its key.
		if (Input.GetKey(KeyCode.W))
		{
			atas = true;
		}
		
		if (Input.GetKeyUp(KeyCode.W))
		{
			atas = false;
		}
		
		if (Input.GetKey(KeyCode.S))
		{
			bawah = true;
		}
		
		
		if (Input.GetKeyUp(KeyCode.S))
		{
			bawah = false;
		}
		
		if (Input.GetKey(KeyCode.D))
		{
			kanan = true;
		}
		
		if (Input.GetKeyUp(KeyCode.D))
		{
			kanan = false;
		}
		
		if (Input.GetKey(KeyCode.A))
		{
			kiri = true;
		}
		
		if (Input.GetKeyUp(KeyCode.A))
		{
			kiri = false;
		}

		// Runs on every frame while mati stays true; the game-over panel appears four seconds
		// after the first such frame.
		if (mati) {
			kamerazoomin.SetActive(false);
			kamerazoomout.SetActive(false);
			PANELPLAYER.SetActive(false);
			matiOBJ.SetActive(true);
			StartCoroutine("panelgameoveraktif");
		}

		if (miss) {
			missOBJ.SetActive(true);
			miss = false;
		}
		
		if (headshoot) {
			headshootOBJ.SetActive(true);
			headshoot = false;
		}
		
		if (niceshoot) {
			niceshootOBJ.SetActive(true);
			niceshoot = false;
		}
		
		if (levelup) {
			levelupOBJ.SetActive(true);
			// The flag is cleared right after, so each levelup event adds 1000 only once.
			scorelevel.score += 1000;
			levelup = false;
		}
		
		if (warningdekat) {
			warningdekatOBJ.SetActive(true);
			warningdekat = false;
		}

		// Zoomed in, each step is 0.1*SpeedUp/2 degrees: 0.05 per frame normally and 0.2 with
		// SpeedUp 4. Zoomed out, it is 0.5 or 2 degrees.
		if (zoominout == true) {
						// Vertical turning is skipped only when both A and D are held; the
						// horizontal block likewise skips only when both W and S are held.
						if (kanan != true || kiri != true) {
								if (atas == true) {
										transform.Rotate (new Vector3 (-0.1f * SpeedUp / 2, 0, 0));
								}
			
								if (bawah == true) {
										transform.Rotate (new Vector3 (0.1f * SpeedUp / 2, 0, 0));
								}
						}

						if (atas != true || bawah != true) {
								if (kanan == true) {
										transform.Rotate (new Vector3 (0, 0.1f * SpeedUp / 2, 0));
								}
			
								if (kiri == true) {
										transform.Rotate (new Vector3 (0, -0.1f * SpeedUp / 2, 0));
								}
						}
				} else {
			
						if (kanan != true || kiri != true) {
								if (atas == true) {
										transform.Rotate (new Vector3 (-0.5f * SpeedUp, 0, 0));
								}
			
								if (bawah == true) {
										transform.Rotate (new Vector3 (0.5f * SpeedUp, 0, 0));
								}
						}

						if (atas != true || bawah != true) {
								if (kanan == true) {
										transform.Rotate (new Vector3 (0, 0.5f * SpeedUp, 0));
								}
			
								if (kiri == true) {
										transform.Rotate (new Vector3 (0, -0.5f * SpeedUp, 0));
								}
						}
				}
	}

	/// <summary>
	/// Swaps which camera object is active and flips zoominout, which selects the turn rate in
	/// Update.
	/// </summary>
	public void ZOOMINOUT(){ //funsi klik button zoom
		
		if (zoominout == true) {
			kamerazoomout.SetActive(true);
			kamerazoomin.SetActive(false);
			zoominout = false;
		} else {
			kamerazoomout.SetActive(false);
			kamerazoomin.SetActive(true);
			zoominout = true;
		}	
		
		
	}
	/// <summary>
	/// Firing while zoomed in drops back to the zoomed-out camera; when already zoomed out, nothing
	/// changes.
	/// </summary>
	public void TEMBAK(){ //funsi klik button tembak
		
		if (zoominout == true) {
			kamerazoomout.SetActive(true);
			kamerazoomin.SetActive(false);
			zoominout = false;
		} else {
			
		}	
		
		
	}

	public void SPEEDUPKLIK(){ //funsi speed up screen control
		SpeedUp = 4;
	}
	
	public void SPEEDUPKLIKOUT(){ //funsi speed up screen control
		SpeedUp = 1;
	}

	IEnumerator panelgameoveraktif(){
		yield return new WaitForSeconds (4);
		PANELGAMEOVER.SetActive(true);
		StopCoroutine ("panelgameoveraktif");
	}
}
