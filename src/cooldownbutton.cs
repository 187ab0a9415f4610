using UnityEngine;

public class cooldownbutton : MonoBehaviour {

	private Animator anim;
	
	void Start () {
		anim = GetComponent<Animator> ();
	}
	
	void Update () {
	}

	/// <summary>
	/// Needs an Animator on this object with a "klik" trigger.
	/// </summary>
	public void USESKILL(){ //panggil animasinya di skil button 
		anim.SetTrigger("klik");
	}
}
