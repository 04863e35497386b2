/*
 * Responds to messages from its parts. On a tentacle hit it applies random spin and sideways
 * impulses. On being killed it becomes heavy, drops its spring joint and tells the UIController
 * that the game is over.
 */
using UnityEngine;

public class Ship : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	private void OnTentacleHit(){
		// Torque about the back axis spins the ship within the screen plane.
		rigidbody.AddTorque(Vector3.back * Random.Range(-100000f, 100000f), ForceMode.Impulse);
		rigidbody.AddForce(new Vector3(Random.Range(-1000f, 1000f), 0, 0), ForceMode.Impulse);
	}
	
	private void Killed(){
		// With the spring joint removed the ship is no longer held in place, and the added mass
		// makes it fall.
		rigidbody.mass = 1000;
		Destroy(GetComponent<SpringJoint>());
		
		(FindObjectOfType(typeof(UIController)) as UIController).GameOver();
	}
}
