/*
 * Counts timeToLive down each frame and destroys the object once it is negative.
 */
using UnityEngine;

public class AutoDestroy : MonoBehaviour {

	public float timeToLive;
	
	void Update () {
		timeToLive -= Time.deltaTime;
		if(timeToLive < 0)
		{
			Destroy(gameObject);
		}
	}
}
