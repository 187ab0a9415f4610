using UnityEngine;
using System.Collections;

/// <summary>
/// Shows the splash for two seconds, then loads nextscene.
/// </summary>
public class splashscreen : MonoBehaviour {

	public string nextscene;
	// Use this for initialization
	void Start () {

		StartCoroutine ("startsplash");
	}
	
	// Update is called once per frame
	void Update () {

	}

	IEnumerator startsplash () {
		yield return new WaitForSeconds (2);
		Application.LoadLevel (nextscene);
		StopCoroutine ("startsplash");
	}
}
