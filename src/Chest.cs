using UnityEngine;

public class Chest : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Chests that sink below y -400 are removed so they do not pile up under the sea.
		if(transform.position.y < -400)
		{
			Destroy(gameObject);
		}
	}
	
	void PickUp()
	{
		// Becoming kinematic stops buoyancy and gravity from moving the chest while it grows and
		// fades.
		rigidbody.isKinematic = true;
		
		gameObject.AddComponent<SpriteGrow>();
		SpriteFlash sf = gameObject.AddComponent<SpriteFlash>();
		sf.color = Color.white;
		sf.toColor = new Color(1,1,1,0);
		sf.time = 1f;
		Destroy(gameObject, 1f);
		// Clearing the tag means the next click cannot pick up the same chest again during its
		// fade.
		tag = "Untagged";
	}
}
