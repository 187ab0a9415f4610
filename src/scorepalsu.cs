/*
 * Shows the score, the highscore, or the highscore with an online value, as selected by two bools,
 * reading scorelevel's statics every frame. hitungmundur requests the URL until it gets a
 * non-empty reply, then hands off to GetTextFromWWW. That coroutine loads the text into
 * scoreonline, retrying on errors, and the text replaces the "need internet" shown until then.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class scorepalsu : MonoBehaviour {
	int score;
	int highscore;
	public bool scorehighscore;
	public bool highscoreonly;
	Text text;
	Image img;
	double persenfinal;
	
	WWW www;
	public string url = "http://";
	
	string scoreonline;
	
	private static bool createdURL = false;
	
	void Start () {
		text = GetComponent<Text>();
		
		StartCoroutine ("hitungmundur");
		scoreonline = "need internet";
	}
	

	void Update () {
		
		score = scorelevel.score ;
		highscore = scorelevel.highscore;
		
		if (scorehighscore == true) {
			text.text = "SCORE : " + score + "\nHIGHSCORE : " + highscore;
		}
		
		// Checked after scorehighscore, so when both bools are true this text is the one
		// displayed.
		if (highscoreonly == true) {
			text.text ="YOUR HIGHSCORE : \n "+ highscore + "\n\n ONLINE HIGHSCORE : \n" + scoreonline;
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
			scoreonline = www.text;
		}
		
		// createdURL is static and shared by every instance, so only the first successful fetch
		// overall requests once more; after that only an error or an empty reply retries.
		if (!createdURL) 
		{
			StartCoroutine(GetTextFromWWW());
			createdURL = true;
		}
		else if (scoreonline == string.Empty)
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
			StartCoroutine(GetTextFromWWW());
			
		}
		
		
		StopCoroutine ("hitungmundur");
	}
}
