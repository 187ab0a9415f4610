/*
 * Keeps one persistent copy of this object across scene loads and polls a URL. Any non-empty reply
 * flags the game as online, and the text is then fetched repeatedly until it reads "aktif" or
 * "deaktif". On "aktif" a coroutine shows two interstitials, at 10 and 120 seconds in. Update
 * writes aktifbrutal to PlayerPrefs each frame and restarts that coroutine whenever the value
 * reaches 10.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class DontDestroyInter : MonoBehaviour {
	public static bool created = false;
	WWW www;
	public string url = "http://";
	private static bool createdURL = false;
	private string brutal;
	public int aktifbrutal; 

	public static bool onlineatautidak;
	// Use this for initialization
	void Start () {
		StartCoroutine ("hitungmundur");
		// created is static, so a copy made by a later scene load destroys itself and the first
		// copy survives.
		if (!created) 
		{
			DontDestroyOnLoad (this.gameObject);
			created = true;
		}
		else
		{
			Destroy(this.gameObject);
		}
	}


	IEnumerator GetTextFromWWW()
	{
		www = new WWW (url);
		yield return www;
		if(www.error != null)
		{
			StartCoroutine(GetTextFromWWW());
			yield break;
		}
		else
		{
			brutal = www.text;
		}
		
		// createdURL is static, so the first successful reply overall triggers one more request
		// before the text is compared.
		if (!createdURL) 
		{
			StartCoroutine(GetTextFromWWW());
			createdURL = true;
		}
		else if (brutal == "aktif"){
			StartCoroutine ("brutalmuncul");
		}else if (brutal == "deaktif") {
			StopCoroutine(GetTextFromWWW());
		}
		else 
		{
			StartCoroutine(GetTextFromWWW());
		}
	}

	IEnumerator hitungmundur()
	{

		www = new WWW (url);
		yield return www;
		
		if(www.text == string.Empty)
		{
			StartCoroutine("hitungmundur");
			yield break;
		}
		else
		{
			onlineatautidak = true;
			StartCoroutine(GetTextFromWWW());
			
		}
		
		
		StopCoroutine ("hitungmundur");
	}

	IEnumerator brutalmuncul(){
		// Set to 0 first so that Update, which restarts this coroutine when the value is 10,
		// starts it only once per cycle.
		aktifbrutal = 0;
		yield return new WaitForSeconds (10f);
		AdmobVNTIS_Interstitial._showInterstitialImmediately ();
		yield return new WaitForSeconds (110F);
		AdmobVNTIS_Interstitial._showInterstitialImmediately ();
		aktifbrutal = 10;
		StopCoroutine ("brutalmuncul");
	}
	// Update is called once per frame
	void Update () {
		PlayerPrefs.SetInt ("aktifbrutal" , aktifbrutal);
		if (aktifbrutal == 10) {

			StartCoroutine("brutalmuncul");
		}
	}
}
