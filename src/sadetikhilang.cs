/*
 * Deactivates its object about 0.6 seconds after its first Update, via the earliest-started
 * coroutine.
 */
using UnityEngine;
using System.Collections;

public class sadetikhilang : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	IEnumerator ini () {
		yield return new WaitForSeconds (0.6f);
		gameObject.SetActive (false);
		StopCoroutine ("ini");
	}

	void Update () {

		StartCoroutine("ini");

	}
}
