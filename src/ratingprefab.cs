using UnityEngine;

public class ratingprefab : MonoBehaviour {
	public static int ratebelum; // variable static agar bisa dikait ke script lain
	WWW www;
	void Start () {
		ratebelum = 0; // seting awal rate 0 atau belum di rate
		ratebelum = PlayerPrefs.GetInt ("ratebelum", ratebelum); // load status rate di data telepon
	}
	
	/// <summary>
	/// Each enable counts one showing and saves it; the prompt can appear from the third on.
	/// </summary>
	void OnEnable(){
		scorelevel.logicnya ++; // seting logika nya atur kapan muculnya rate us
		PlayerPrefs.SetInt ("logicnya" , scorelevel.logicnya); // simpan status logika di data telepon 
	}
	
	// Update is called once per frame
	void Update () {
		// Shown only when online, from the third enable, until rate is clicked (ratebelum 10).
		// Once hidden, Update stops until something enables it again.
		if (DontDestroyInter.onlineatautidak) {
						if (scorelevel.logicnya >= 3) { // toggle rate us hanya muncul 1x
								if (ratebelum == 0) {
										this.gameObject.SetActive (true);
								} else {
										this.gameObject.SetActive (false);
								}
						} else {
								this.gameObject.SetActive (false);
						}
				} else {
			this.gameObject.SetActive(false);
				}
	}

	public void KLIKRATE(){ // button di tekan rate us akan di beri link menuju ke play store
		Application.OpenURL("https://play.google.com/store/apps/details?id=" + Application.identifier);
		ratebelum = 10; //  toggle rate us sudah di klik
		PlayerPrefs.SetInt ("ratebelum" , ratebelum); // simpan status rate di data telepon
	}

}
