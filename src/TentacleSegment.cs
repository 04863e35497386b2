/*
 * Handles trigger contacts for one segment. A cannonball costs it 50 of its 100 health, so a
 * second hit kills it, and a contact with the ship flashes the ship and reports the hit up its
 * hierarchy.
 */
using UnityEngine;

public class TentacleSegment : MonoBehaviour {
	
	float health = 100f;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void OnTriggerEnter(Collider other)
	{	
		if(other.tag == "Cannonball")
		{
			// Untagging the ball means it can damage only one segment.
			other.tag = "Untagged";
			// Keeping only the vertical part of the velocity stops the ball's sideways travel.
			other.attachedRigidbody.velocity = Vector3.Project(other.attachedRigidbody.velocity, Vector3.up);

			SpriteFlash sf = gameObject.AddComponent<SpriteFlash>();
			sf.color = Color.red;
			sf.time = 0.5f;
			health -= 50;
			if(health <= 0)
			{
				Kill();
				
				// BroadcastMessage also reaches this segment's children, so segments further along
				// the tentacle die with it.
				BroadcastMessage("Kill", null, SendMessageOptions.DontRequireReceiver);
			}
		}
		else if(other.tag == "Ship")
		{
			SpriteFlash sf = other.gameObject.AddComponent<SpriteFlash>();
			sf.color = Color.red;
			sf.time = 0.5f;
			// Sending upward from the ship's collider reaches both ShipPart and Ship, which each
			// handle OnTentacleHit.
			other.SendMessageUpwards("OnTentacleHit", this, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	private void SetHealth(int newhealth)
	{
		health = newhealth;
	}
	
	private void Kill()
	{
		// Detaching lowers the parent tentacle's child count, which Tentacle watches to decide
		// when the whole tentacle is dead.
		transform.parent = null;
		// Removing the collider stops further hits during the two-second fade.
		Destroy(GetComponent<Collider>());
		Destroy(gameObject, 2f);
		
		gameObject.AddComponent<SpriteGrow>();
		SpriteFlash sf = gameObject.AddComponent<SpriteFlash>();
		sf.color = Color.white;
		sf.toColor = new Color(1,1,1,0);
		sf.time = 2f;
	}
}
