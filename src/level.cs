/*
 * Holds the level and kill count in static fields that Enemy increments. When kills reach the
 * target, the level rises and a Spawning copy appears at a random point.
 */
using UnityEngine;
using UnityEngine.UI;

public class level : MonoBehaviour {

	public static int levelberapa;
	public static int jumlahkill;
	private int haruskill;
	private Text text;
	public GameObject  Spawning;

	// Use this for initialization
	void Start () {
		
		levelberapa = 1;
		jumlahkill = 0;

		haruskill = 4;

		text = GetComponent<Text> ();
	}

	// Update is called once per frame
	void Update () {

		if (jumlahkill >= haruskill) {

			levelberapa++;
			// Kills reset each level: 4 kills for level 2, then 8, then 12.
			haruskill += 4;
			jumlahkill = 0;
			cameracontrol.levelup = true;

			// This two-argument constructor leaves z at 0.
			Vector3 LOKASISPAWN = new Vector3 (Random.Range (-100, 100), Random.Range (-100, 100));
			Spawning.transform.position = LOKASISPAWN;
			Instantiate (Spawning, LOKASISPAWN, transform.rotation);
		}


		text.text = "LEVEL " + levelberapa;

	}
}
