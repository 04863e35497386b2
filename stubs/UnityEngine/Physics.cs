// Stand-in of the engine (no registry serves it): a plain physics step in the plane, triggers and
// the mouse's raycast.
using System.Collections.Generic;

namespace UnityEngine {

public static class Physics {
	public static Vector3 gravity = new Vector3(0, -9.81f, 0);
	static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

	// Moves the bodies, then sends trigger messages to both objects of each overlapping pair with a trigger
	// and a rigidbody.
	internal static void Step () {
		foreach(Rigidbody r in Engine.All<Rigidbody>()) r.Step(Time.deltaTime);
		List<Collider> colliders = Engine.All<Collider>();
		HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
		for(int i = 0; i < colliders.Count; i++)
			for(int j = i + 1; j < colliders.Count; j++){
				Collider a = colliders[i], b = colliders[j];
				if((a.isTrigger || b.isTrigger) && (a.attachedRigidbody || b.attachedRigidbody) && a.bounds.Intersects(b.bounds))
					now.Add((a, b));
			}
		foreach((Collider a, Collider b) p in now)
			Send(p.a, p.b, touching.Contains(p) ? "OnTriggerStay" : "OnTriggerEnter");
		foreach((Collider a, Collider b) p in touching)
			if(!now.Contains(p) && !p.a.destroyed && !p.b.destroyed) Send(p.a, p.b, "OnTriggerExit");
		touching = now;
	}

	static void Send (Collider a, Collider b, string message) {
		a.SendMessage(message, b, SendMessageOptions.DontRequireReceiver);
		b.SendMessage(message, a, SendMessageOptions.DontRequireReceiver);
	}

	// The nearest non-trigger box under the ray's x and y.
	public static bool Raycast (Ray ray, out RaycastHit hit) {
		hit = new RaycastHit();
		float nearest = float.MaxValue;
		foreach(Collider c in Engine.All<Collider>()){
			Bounds b = c.bounds;
			if(!c.isTrigger && b.min.z < nearest && b.Intersects(new Bounds(ray.origin, Vector3.zero))){
				nearest = b.min.z;
				hit.collider = c;
				hit.transform = c.transform;
			}
		}
		return hit.collider != null;
	}
}

// The camera's rays all run along z, so only where they start is kept.
public struct Ray {
	public Vector3 origin;
}

public struct RaycastHit {
	public Collider collider;
	public Transform transform;
}

public class Rigidbody : Component {
	public float mass = 1, drag, angularDrag = 0.05f;
	public bool isKinematic;
	public Vector3 velocity, angularVelocity;
	Vector3 force;
	float torque;

	public Vector3 position { set { transform.position = value; } }

	public void AddForce (Vector3 f, ForceMode mode) {
		velocity += f * (1 / mass);
	}

	public void AddTorque (Vector3 t, ForceMode mode) {
		angularVelocity.z += t.z / Inertia();
	}

	public void AddForceAtPosition (Vector3 f, Vector3 p) {
		force += f;
		Vector3 r = p - transform.position;
		torque += r.x * f.y - r.y * f.x;
	}

	// That of a flat box reaching the farthest corner of the body's colliders.
	float Inertia () {
		float r = 1;
		foreach(GameObject g in gameObject.Descendants()){
			Collider c = g.GetComponent<Collider>();
			Vector3 d = c ? c.bounds.max - transform.position : Vector3.zero;
			r = Mathf.Max(r, d.x * d.x + d.y * d.y);
		}
		return mass * r / 3;
	}

	internal void Step (float dt) {
		if(!isKinematic){
			velocity += (Physics.gravity + force * (1 / mass)) * dt;
			angularVelocity.z += torque / Inertia() * dt;
			velocity = velocity * Mathf.Max(0, 1 - drag * dt);
			angularVelocity = angularVelocity * Mathf.Max(0, 1 - angularDrag * dt);
			transform.position += velocity * dt;
			transform.rotation = Quaternion.Euler(0, 0, transform.rotation.angle + angularVelocity.z * dt * 180 / Mathf.PI);
		}
		force = Vector3.zero;
		torque = 0;
	}
}

public class Collider : Component {
	public bool isTrigger;

	// The box collider is the only kind here: its size turned with the object.
	public Bounds bounds {
		get {
			Vector3 s = ((BoxCollider)this).size;
			float a = transform.rotation.angle * Mathf.PI / 180;
			float c = System.Math.Abs(Mathf.Cos(a)), n = System.Math.Abs(Mathf.Sin(a));
			return new Bounds(transform.position, new Vector3(c * s.x + n * s.y, n * s.x + c * s.y, s.z));
		}
	}

	public Rigidbody attachedRigidbody {
		get {
			for(Transform t = transform; t != null; t = t.parent)
				if(t.rigidbody) return t.rigidbody;
			return null;
		}
	}
}

public class BoxCollider : Collider {
	public Vector3 size;
}

public class SpringJoint : Component {}
}
