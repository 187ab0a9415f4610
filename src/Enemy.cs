/*
 * Chases the object tagged "Player" at speed 3 until within 1 unit, snapping to target's rotation.
 * Within 8 units it raises a warning flag and starts "serang", which sets cameracontrol.mati after
 * 5 seconds. Each "pelurusniper" trigger lowers darah. Below 1, it plays "mati", and after one
 * second it counts a kill on level, raises darah by one and teleports to a random point within
 * ±100 on each axis.
 */
using UnityEngine;
using System.Collections;

public class Enemy : MonoBehaviour {

	private Animator anim;
	private GameObject wayPoint;
	private Vector3 wayPointPos;
	public  Transform target;
	public GameObject WARNING;
	public int darah = 1;
	private float speed;


	// Use this for initialization
	void Start () {

		anim = GetComponent<Animator> ();
		// Stays disabled until aktifanimator enables it after a random 0.1–1 second delay.
		anim.enabled = false;

		wayPoint = GameObject.FindWithTag ("Player");
	}

	// Update is called once per frame
	void Update () {

		if (darah < 1) {

			if (Vector3.Distance (this.transform.position, wayPoint.transform.position) < 8) {

				WARNING.SetActive (false);

			}

			anim.SetTrigger ("mati");
			StopCoroutine ("serang");
			StartCoroutine ("pindahtempat");

		} else {

			wayPointPos = new Vector3 (wayPoint.transform.position.x, wayPoint.transform.position.y, wayPoint.transform.position.z);

			// A 1000-degree step exceeds any possible angle, so the rotation copies target's each
			// frame.
			transform.rotation = Quaternion.RotateTowards (transform.rotation, target.rotation, 1000);
			transform.position = Vector3.MoveTowards (transform.position, wayPointPos, speed * Time.deltaTime);

			// Speed is set after the move, so it applies from the next frame; on the first frame
			// it is still 0.
			if (Vector3.Distance (this.transform.position, wayPoint.transform.position) > 1) {

				speed = 3;

			} else {

				speed = 0;
			}

			if (Vector3.Distance (this.transform.position, wayPoint.transform.position) < 8) {

				StartCoroutine ("serang");
				cameracontrol.warningdekat = true;
			}
		}

	}

	void OnEnable () {

		StartCoroutine ("aktifanimator");
		transform.position = 
			new Vector3 (Random.Range (-100, 100),Random.Range (-100, 100), Random.Range (-100, 100));
	}

	void OnTriggerEnter (Collider col) {
		

		if (col.gameObject.tag == "pelurusniper") {

			darah--;
		
		}
	
	}

	IEnumerator aktifanimator () {

		yield return new WaitForSeconds (Random.Range (0.1f, 1));
		anim.enabled = true;
		StopCoroutine ("aktifanimator");
	}

	IEnumerator pindahtempat () {

		yield return new WaitForSeconds (1);
		level.jumlahkill++;
		// From 0 this returns darah to 1, so Update goes back to chasing.
		darah++;
		transform.position = 
				new Vector3 (Random.Range (-100, 100),Random.Range (-100, 100), Random.Range (-100, 100));
				StopCoroutine ("pindahtempat");
	}

	IEnumerator serang () {

		yield return new WaitForSeconds (5);
		cameracontrol.mati = true;
		StopCoroutine ("pindahtempat");
	}
}
