/*
 * Sets the "tembak" trigger on this object's Animator whenever TEMBAK is called.
 */
using UnityEngine;

public class Player : MonoBehaviour {

	private Animator anim;

	// Use this for initialization
	void Start () {

		anim = GetComponent<Animator> ();
	}
	
	public void TEMBAK () {

		anim.SetTrigger ("tembak");
	}
}
