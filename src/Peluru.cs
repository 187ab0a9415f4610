/*
 * Scores 100 for hitting a "momo" trigger and 400 for a "kepala" trigger, setting matching
 * cameracontrol flags and destroying itself. If the bullet still exists after one second, it flags
 * a miss and subtracts 100.
 */
using UnityEngine;
using System.Collections;

public class Peluru : MonoBehaviour {

	// Use this for initialization
	void Start () {

		StartCoroutine (missgak ());
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter (Collider col) {


		if (col.gameObject.tag == "momo") {

			cameracontrol.niceshoot = true;
			scorelevel.score += 100;
			Destroy (this.gameObject);
		} 

		if (col.gameObject.tag == "kepala") {

			cameracontrol.headshoot = true;
			scorelevel.score += 400;
			Destroy (this.gameObject);
		}
	
	}

	void OnCollisionEnter (Collision col) {
		

	}

	IEnumerator missgak () {

		yield return new WaitForSeconds (1);

		cameracontrol.miss  = true;
		scorelevel.score -= 100;
		Destroy (this.gameObject);	
		StopCoroutine (missgak ());
	}
}
