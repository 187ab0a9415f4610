/*
 * Fires the Animator trigger "back" every time the object is enabled.
 */
using UnityEngine;

public class resetanim : MonoBehaviour {

	private Animator anim;

	void Awake () {
		anim = GetComponent<Animator> ();
	}
	
	void OnEnable () {
		anim.SetTrigger ("back");
	}
	
	void Update () {
	
	}
}
