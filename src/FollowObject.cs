/*
 * Each frame moves this object toward the object tagged Player at 3 units per second while it is
 * more than 1 unit away. It also turns to match target's rotation and sets
 * cameracontrol.warningdekat when within 8 units.
 */
using UnityEngine;

public class FollowObject : MonoBehaviour {
	GameObject wayPoint;
	Vector3 wayPointPos;
	public Transform target;
	float speed;

	// Use this for initialization
	void Start () {
		wayPoint = GameObject.FindWithTag("Player");

	}
	
	// Update is called once per frame
	void Update () {
		wayPointPos = new Vector3(wayPoint.transform.position.x, wayPoint.transform.position.y, wayPoint.transform.position.z);
		// A 1000-degree step is larger than any possible angle, so the rotation matches target
		// every frame.
		transform.rotation = Quaternion.RotateTowards(transform.rotation, target.rotation, 1000f);
		// Uses the speed set on the previous frame, so the first frame moves 0 units.
		transform.position = Vector3.MoveTowards(transform.position, wayPointPos, speed*Time.deltaTime); //panah menghadap ke player 
		
		if(Vector3.Distance(transform.position, wayPoint.transform.position) > 1){
			speed = 3f;
		}
		else{
			speed = 0f;
		}
		if(Vector3.Distance(transform.position, wayPoint.transform.position) < 8) {
			
			if(cameracontrol.warningdekat){
				cameracontrol.warningdekat = false;
			}
			
			cameracontrol.warningdekat = true;
			
		}
	}
}
