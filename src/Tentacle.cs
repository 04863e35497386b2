/*
 * Moves the tentacle up at 80 units per second while it is below -400 and still has segments. When
 * no child segments remain, it counts a kill, raises the saved highscore if it was beaten, and
 * destroys itself. Segments leave by detaching themselves in TentacleSegment.Kill.
 */
using UnityEngine;

public class Tentacle : MonoBehaviour {
	
	private float nextAttackTime;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if(transform.childCount > 0)
		{
			if(transform.position.y < -400)
			{
				transform.position += Vector3.up * Time.deltaTime * 80f;
			}
		}

		if(transform.childCount == 0)
		{
            KrakenController.tentaclesKilled++;

            // The highscore is kept in PlayerPrefs, so it persists across sessions and
            // KrakenController displays it.
            if(KrakenController.tentaclesKilled > PlayerPrefs.GetInt("highscore", 0))
            {
                PlayerPrefs.SetInt("highscore", KrakenController.tentaclesKilled);
            }

			Destroy(gameObject);
		}
	}
}
