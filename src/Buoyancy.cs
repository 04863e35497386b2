/*
 * Holds per-body values that Liquid reads and writes: volume and stableAxis are inputs, submerged
 * is written each contact step, and the drag values saved in Start are what Liquid blends from and
 * restores on exit.
 */
using UnityEngine;

public class Buoyancy : MonoBehaviour {
	
	private Liquid currentLiquid;
	
	public float originalDrag;
	public float originalAngularDrag;
	
	public float volume;

	public float submerged;

	public Vector3 stableAxis = Vector3.up;

	public float GetSubmergedAmount(){
		return submerged;
	}

	// Use this for initialization
	void Start () {
		originalDrag = rigidbody.drag;
		originalAngularDrag = rigidbody.angularDrag;
	}
	
	void FixedUpdate () {
		
	}
	
	void OnTriggerEnter(Collider other)
	{
	}
	
	void OnTriggerExit(Collider other)
	{
	}
}
