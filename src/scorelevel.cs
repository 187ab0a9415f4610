using UnityEngine;
using UnityEngine.UI;

public class scorelevel : MonoBehaviour {
	public static int score;
	public static int highscore;

		
	public static int logicnya;
	
	Text text;
	
	void Start () {
		score = 0; //seting score awal
		highscore = 0; //seting highscore awal
		logicnya = 0; // seting logika nya atur kapan muculnya rate us
		text = GetComponent<Text>();
		
		highscore = PlayerPrefs.GetInt("savehighscore" , highscore); 
		logicnya = PlayerPrefs.GetInt ("logicnya", logicnya);  
	}
	
	
	void Update () {
		
		// Using >= saves on ties too, so PlayerPrefs is written every frame while the score
		// matches or beats the high score.
		if (score >= highscore) { // jika score lebih besar dari highscore
		
		highscore = score; // highscore akan berubah menjadi score
		PlayerPrefs.SetInt("savehighscore" , highscore); // simpan highscore ke dalam data telepon
		}
		
		text.text = ""+ score; // munculkan score di text	
		
	}
	

}
