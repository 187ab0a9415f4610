/*
 * Drives a pause or menu panel: enabling it shows the banner and freezes time unless mainmenus is
 * set, and disabling it restores normal time and, for the pause case, hides the banner. Each
 * button first resets timeScale to 1, because at scale 0 the 0.5-second WaitForSeconds in
 * GantiMenu and Retrymenu would never finish.
 */
using UnityEngine;
using System.Collections;

public class pause : MonoBehaviour {
	public string menus;
	public bool mainmenus;
	// Use this for initialization
	void Start () {
	
	}

	void Update () {
	
	}

	void OnEnable () {
		if (mainmenus) {
			Time.timeScale = 1;
			AdmobVNTIS._showBanner();
		} else {
			Time.timeScale = 0;
			AdmobVNTIS._showBanner();
		}
	}
	
	void OnDisable () {
		if (mainmenus) {
			Time.timeScale = 1;
		} else {
			Time.timeScale = 1;
			AdmobVNTIS._hideBanner();
		}
	}

	public void RETRY(){ //retry/ulangi main 
		Time.timeScale = 1;
		StartCoroutine(Retrymenu());
		AdmobVNTIS_Interstitial._showInterstitialImmediately();
	}
	
	public void EXIT(){ //keluar dari game
		Time.timeScale = 1;
		Application.Quit();
	}
	
	public void RATEUS(){// klik rateus membuka link ke play store
		Time.timeScale = 1;
		Application.OpenURL("https://play.google.com/store/apps/details?id=" + Application.identifier);
	}

	public void Menu(){ // quit/berpindah dari scene game ke scene menu
		Time.timeScale = 1;
		StartCoroutine (GantiMenu());
		AdmobVNTIS_Interstitial._showInterstitialImmediately();
	}

	IEnumerator GantiMenu(){
		yield return new WaitForSeconds (0.5f);
		// menus holds the scene name assigned in the Inspector.
		Application.LoadLevel (menus);
		StopCoroutine ("GantiMenu");
	}

	IEnumerator Retrymenu(){
		yield return new WaitForSeconds (0.5f);
		Application.LoadLevel ("gameplay");
		StopCoroutine ("Retrymenu");
	}
}
