using UnityEngine;

public class summonneweffect : MonoBehaviour {

	public GameObject misile;
	public Transform bulletSpawn;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Fires a projectile at 90 units per second on each enable.
	/// </summary>
	void OnEnable () {
		var bullet = (GameObject)Instantiate (misile, bulletSpawn.position, bulletSpawn.rotation);
		bullet.GetComponent<Rigidbody> ().velocity = bullet.transform.forward * 90f;

		// Removes projectiles that hit nothing after three seconds.
		Destroy (bullet,3.0f);
	}
}
