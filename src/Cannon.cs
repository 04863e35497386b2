/*
 * Turns the cannon toward target every frame and, when Shoot is called after the cooldown, fires a
 * copy of the cannonball along its right axis and leaves a smoke puff. Update runs the timer down,
 * and Shoot checks and resets it.
 */
using UnityEngine;

public class Cannon : MonoBehaviour {

	public Vector3 target;
	
	public Rigidbody cannonball;
	public GameObject smokepuff;

	private float timeUntilNextShot;
	private float timeBetweenShots = 0.5f;
	
	// Use this for initialization
	void Start () {
		timeUntilNextShot = timeBetweenShots;
	}
	
	public void Shoot()
	{
		// The timer goes negative only after Update has counted off the whole cooldown, so calls
		// made during the cooldown do nothing.
		if(timeUntilNextShot < 0)
		{
			// Atan2 gives the angle from the cannon to the target in the XY plane. Rotating about
			// Z by that angle makes transform.right point at it: a target straight above gives 90
			// degrees.
			float rot = Mathf.Atan2(
				target.y - transform.position.y, 
				target.x - transform.position.x);
				
			transform.rotation = Quaternion.Euler(0,0,Mathf.Rad2Deg * rot);
			
			// The next shot waits between 0.5 and 0.6 seconds.
			timeUntilNextShot = timeBetweenShots + Random.value * 0.1f;
			
			Rigidbody ball = (Rigidbody)Instantiate(cannonball);
			
			ball.velocity = transform.right * 500f;
			ball.position = transform.position;
			ball.angularVelocity = Vector3.back * Random.Range(-10f, 10f);
			
			Instantiate(smokepuff, transform.position, Quaternion.identity);
		}
	}
	
	// Update is called once per frame
	void Update () {
		float rot = Mathf.Atan2(
				target.y - transform.position.y, 
				target.x - transform.position.x);
				
			transform.rotation = Quaternion.Euler(0,0,Mathf.Rad2Deg * rot);
			
		timeUntilNextShot -= Time.deltaTime;
	}
}
