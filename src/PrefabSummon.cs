/*
 * On every enable, instantiates each prefab whose matching aktifin flag is set, at this object's
 * position and rotation.
 */
using UnityEngine;

public class PrefabSummon : MonoBehaviour {

	public GameObject prefab;
	public GameObject prefabB;
	public GameObject prefabC;
	public GameObject prefabD;
	public bool aktifinA;
	public bool aktifinB;
	public bool aktifinC;
	public bool aktifinD;
	// Use this for initialization
	void Start () {
		
	}

	void OnEnable () {
		
		// The flags are checked independently, so any combination of the four prefabs can spawn
		// together.
		if(aktifinA) {
			Instantiate (prefab, this.transform.position, this.transform.rotation);
		}
		if(aktifinB) {
			Instantiate (prefabB, this.transform.position, this.transform.rotation);
		}
		if(aktifinC) {
			Instantiate (prefabC, this.transform.position, this.transform.rotation);
		}
		if(aktifinD) {
			Instantiate (prefabD, this.transform.position, this.transform.rotation);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
