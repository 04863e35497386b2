/*
 * Sways the object's local Z rotation on a sine wave with a random phase, speed and amplitude. The
 * sway is scaled by height: it is zero at y -500 or below, half at y 12 and full at y 524.
 */
using UnityEngine;

public class Wiggle : MonoBehaviour {
	
	float offset;
	float timeScale;
	float bendScale;
	// Use this for initialization
	void Start () {
		offset = Random.value * Mathf.PI * 2;
		
		timeScale = Random.Range(1f, 5f);
		// The amplitude is in degrees before the height scaling.
		bendScale = Random.Range(1f, 45f);
	}
	
	// Update is called once per frame
	void Update () {
		transform.localRotation = 
			Quaternion.Euler(0,0, 
				Mathf.Sin((Time.time + offset) * timeScale) * bendScale * 
                Mathf.Max(0, (transform.position.y + 500) / 1024));
	}
	
	private void Attack(){
	
	}
}
