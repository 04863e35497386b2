/*
 * Keeps the ship part's health between 0 and 1000 and shows it as a whole percentage. Repair adds
 * 500 up to the cap, and each tentacle hit removes 1. Reaching zero sends Killed upward only once,
 * because the guard ignores any hits after that.
 */
using UnityEngine;

public class ShipPart : MonoBehaviour {

    public TextMesh text;

	public int health = 1000;

	// Use this for initialization
	void Start () {
        // Integer division turns health into a percentage: 999 shows as 99%.
        text.text = health / 10 + "%";
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	private void Repair(){
		health = Mathf.Min(1000, health + 500);
        text.text = health / 10 + "%";
	}
	
	private void OnTentacleHit(){
		if(health <= 0) return;
		health--;
		
		if(health <= 0){
			health = 0;
			SendMessageUpwards("Killed");
		}
        text.text = health / 10 + "%";
	}
}
