/*
 * Acts as a trigger volume. Each physics step it pushes bodies that carry Buoyancy upward in
 * proportion to how deeply they are submerged, and it blends their drag toward the liquid's
 * viscosity. On entry and exit it raises events with the body's x and z at the surface height.
 */
using UnityEngine;

public class Liquid : MonoBehaviour {

	public delegate void LiquidDelegate(Liquid l, Collider c, Vector3 p);

    public event LiquidDelegate LiquidEntered;
    public event LiquidDelegate LiquidLeft;

	public float density;
    public float viscosity;

	// Use this for initialization
	void Start () {
	
	}

	void OnTriggerStay(Collider other)
	{
		Buoyancy b = other.attachedRigidbody.GetComponent<Buoyancy>();
		if(b != null && !other.isTrigger) {
			
			// get depth of submersion for object
			
			float maxY = collider.bounds.max.y;
			
			Vector3 centerPos = other.bounds.center;
			float height = other.bounds.max.y - other.bounds.min.y;
			// Surface height minus the centre plus half the height equals the surface minus the
			// body's bottom. For example, with the surface at 0 and a body spanning -3 to 1, the
			// depth is 3 and the height is 4, so submerged is 0.75.
			float depth = maxY - centerPos.y + (height / 2.0f);
			
			b.submerged = Mathf.Clamp(depth / height, 0.0f, 1.0f);
			
			// The force is the weight of the displaced liquid: density times volume, scaled by the
			// submerged fraction and directed against gravity.
			float mass = density * b.volume;
			
			// Reflecting the rotated stable axis across gravity and keeping only its x and z parts
			// shifts the point where the force is applied off centre, so a tilted body also
			// receives a righting torque.
			Vector3 stableAxis = Vector3.Reflect(b.transform.rotation * b.stableAxis, Physics.gravity);
			
			other.attachedRigidbody.AddForceAtPosition(-Physics.gravity * b.submerged * mass, centerPos + new Vector3(stableAxis.x, 0, stableAxis.z) );
			
			// Drag moves linearly from the saved value toward viscosity as the body sinks, and
			// angular drag moves toward twice the viscosity.
			other.attachedRigidbody.drag = Mathf.Lerp(b.originalDrag, viscosity, b.submerged);
			other.attachedRigidbody.angularDrag = Mathf.Lerp(b.originalAngularDrag, viscosity * 2.0f, b.submerged);
		}
	}

    void OnTriggerEnter(Collider other)
    {
        if(!other.isTrigger && LiquidEntered != null)
            LiquidEntered(this, other, new Vector3(other.transform.position.x, collider.bounds.max.y, other.transform.position.z));
    }

    void OnTriggerExit(Collider other)
    {
        // As in OnTriggerStay, Buoyancy is looked up on the collider's rigidbody.
        Buoyancy b = other.attachedRigidbody != null ? other.attachedRigidbody.GetComponent<Buoyancy>() : null;
        // Restores the drag values that OnTriggerStay blended, so a body that leaves the liquid
        // moves as it did before.
        if(b != null && !other.isTrigger && other.attachedRigidbody != null){
            other.attachedRigidbody.drag = b.originalDrag;
            other.attachedRigidbody.angularDrag = b.originalAngularDrag;
        }

        if(!other.isTrigger && LiquidLeft != null)
            LiquidLeft(this, other, new Vector3(other.transform.position.x, collider.bounds.max.y, other.transform.position.z));
    }
}
