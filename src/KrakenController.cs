/*
 * Runs the waves. When every tentacle from the last spawn is gone it spawns a larger wave, drops a
 * chest at a fixed point every chestInterval seconds, and shows the kill count and the stored
 * highscore. The static tentaclesKilled is raised by Tentacle and reset here in Start.
 */
using UnityEngine;

public class KrakenController : MonoBehaviour {

	public GameObject tentacle;
	
	public GameObject chest;	
	public float chestInterval;
	private float timeUntilNextChest;
    private int numberOfSpawns;

	/// <summary>
	/// Starts empty, so the first Update finds no live tentacles and spawns the first wave.
	/// </summary>
	private GameObject[] spawnedTentacles = new GameObject[0];
    public static int tentaclesKilled = 0;

    public TextMesh roundsText;
    public TextMesh highscoreText;

	// Use this for initialization
	void Start () {
        tentaclesKilled = 0;

		timeUntilNextChest = chestInterval;
	}
    private int round = 1;

	// Update is called once per frame
	void Update () {
		int tAlive = 0;
		foreach(GameObject t in spawnedTentacles){
			// A destroyed Unity object tests false, so only live tentacles are counted.
			if(t)
				tAlive++;
		}
		
		if(tAlive == 0)
		{
            numberOfSpawns++;
			// The wave size uses integer division: spawns 1 to 4 get one tentacle, spawns 5 to 9
			// get two, and so on.
			SpawnTentacles(1 + numberOfSpawns / 5);
		}
		
		timeUntilNextChest -= Time.deltaTime;
		if(timeUntilNextChest < 0)
		{
			timeUntilNextChest = chestInterval;
			Instantiate(chest, new Vector3(676, -129, 0), Quaternion.Euler(0,0, Random.Range(0,360)));
		}

        roundsText.text = "Killed " + tentaclesKilled + " tentacles";
        highscoreText.text = "Highest: " + PlayerPrefs.GetInt("highscore", 0);
	}
	
	private void SpawnTentacles(int num)
	{
		// Replacing the array drops the references to the old wave, which by now are all
		// destroyed.
		spawnedTentacles = new GameObject[num];
		for(int i = 0; i < num; i++)
		{
			spawnedTentacles[i] = (GameObject)Instantiate(tentacle);
			spawnedTentacles[i].transform.position = 
				new Vector3(Random.Range(-300f, 300f), 
					            -1200 + Random.value*100, 
					            -0.01f);

		}
	}
}
