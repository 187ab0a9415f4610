using UnityEngine;
using System.Collections;

/// <summary>
/// After berapadetik seconds, destroys itself or only deactivates target.
/// </summary>
public class deaktive : MonoBehaviour {

	public float berapadetik;
	public GameObject target;
	public bool destroysaja;
	// Use this for initialization
	void Start () {
	
	}

	/// <summary>
	/// Runs on every enable, so a pooled object times out again each reuse.
	/// </summary>
	void OnEnable () {
		StartCoroutine ("Nonaktif");
	}

	IEnumerator Nonaktif () {

		yield return new WaitForSeconds (berapadetik);

		if (destroysaja) {
			Destroy (this.gameObject);
		} else {
			target.SetActive (false);
		}
		StopCoroutine ("Nonaktif");
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
