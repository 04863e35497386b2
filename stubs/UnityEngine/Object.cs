// Stand-in of the engine (no registry serves it): objects, components and messages by name.
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

public class Object {
	internal bool destroyed;

	public static implicit operator bool (Object o) { return (object)o != null && !o.destroyed; }

	internal Object Clone () { return (Object)MemberwiseClone(); }

	// Takes effect at the end of the frame, or t seconds later.
	public static void Destroy (Object o, float t = 0) {
		if(o != null) Engine.pending.Add((o, Time.time + t));
	}

	public static Object Instantiate (Object o) {
		Transform t = o is GameObject ? ((GameObject)o).transform : ((Component)o).transform;
		return Instantiate(o, t.position, t.rotation);
	}

	// Copies the object with its components, field values and children; the copy is live.
	public static Object Instantiate (Object o, Vector3 position, Quaternion rotation) {
		GameObject g = o as GameObject ?? ((Component)o).gameObject;
		GameObject copy = Copy(g, null);
		copy.transform.position = position;
		copy.transform.rotation = rotation;
		// The copy is made active even when the original is inactive, unlike Unity, whose copy
		// keeps the original's active state.
		copy.SetActiveRecursively(true);
		return o is GameObject ? copy : copy.components[g.components.IndexOf((Component)o)];
	}

	static GameObject Copy (GameObject o, Transform parent) {
		GameObject g = new GameObject();
		g.tag = o.tag;
		g.components.Clear();
		foreach(Component c in o.components){
			// Components are copied field by field, so a field pointing at another object of the
			// copied tree still points at the original. Unity points such fields at the copy.
			Component k = (Component)c.Clone();
			k.gameObject = g;
			g.components.Add(k);
		}
		g.transform.children = new List<Transform>();
		g.transform.SetParent(parent);
		foreach(Transform child in o.transform.children)
			Copy(child.gameObject, g.transform);
		return g;
	}

	public static Object FindObjectOfType (System.Type type) {
		return Engine.All<Component>().Find(type.IsInstanceOfType);
	}

	public static Object[] FindSceneObjectsOfType (System.Type type) {
		Component[] found = Engine.All<Component>().FindAll(type.IsInstanceOfType).ToArray();
		Object[] objects = (Object[])System.Array.CreateInstance(type, found.Length);
		System.Array.Copy(found, objects, found.Length);
		return objects;
	}
}

public class GameObject : Object {
	// The tags that are defined: the engine's own, and those that the host adds for its project.
	public static HashSet<string> tags = new HashSet<string> { "Untagged", "MainCamera" };
	string tagName = "Untagged";
	bool isActive;
	internal List<Component> components = new List<Component>();

	// For the host: it starts inactive, so its fields are set before it comes into play, as on a level load.
	public GameObject () {
		AddComponent<Transform>();
		Engine.objects.Add(this);
	}

	public Transform transform { get { return (Transform)components[0]; } }
	public bool active { get { return isActive; } }

	public string tag {
		get { return tagName; }
		set {
			// An undefined tag throws ArgumentException here, where Unity throws UnityException.
			if(!tags.Contains(value)) throw new System.ArgumentException("Tag \"" + value + "\" is not defined");
			tagName = value;
		}
	}

	public T AddComponent<T> () where T : Component {
		return (T)AddComponent(typeof(T));
	}

	Component AddComponent (System.Type type) {
		foreach(RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
			foreach(System.Type t in r.types)
				if(GetComponent(t) == null) AddComponent(t);
		Component c = (Component)System.Activator.CreateInstance(type, true);
		c.gameObject = this;
		components.Add(c);
		// This stub never sends Awake. Unity sends Awake and then OnEnable as soon as a component
		// is added to an active object.
		if(isActive) c.Call("OnEnable", null);
		return c;
	}

	Component GetComponent (System.Type type) {
		return components.Find(type.IsInstanceOfType);
	}

	public T GetComponent<T> () where T : Component {
		return (T)GetComponent(typeof(T));
	}

	public void SetActiveRecursively (bool state) {
		foreach(GameObject g in Descendants()){
			if(g.isActive == state) continue;
			g.isActive = state;
			foreach(Component c in g.components.ToArray()) c.Call(state ? "OnEnable" : "OnDisable", null);
		}
	}

	// This object and every object below it.
	internal List<GameObject> Descendants () {
		List<GameObject> list = new List<GameObject> { this };
		for(int i = 0; i < list.Count; i++)
			foreach(Transform t in list[i].transform.children) list.Add(t.gameObject);
		return list;
	}

	internal void Remove () {
		foreach(GameObject g in Descendants()){
			foreach(Component c in g.components) c.Remove();
			g.destroyed = true;
			Engine.objects.Remove(g);
		}
		transform.SetParent(null);
	}
}

public class Component : Object {
	public GameObject gameObject;
	internal bool started;
	static Dictionary<(System.Type, string), MethodInfo> methods = new Dictionary<(System.Type, string), MethodInfo>();

	public Transform transform { get { return gameObject.transform; } }
	public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
	public Collider collider { get { return GetComponent<Collider>(); } }
	public Camera camera { get { return GetComponent<Camera>(); } }
	public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

	public T GetComponent<T> () where T : Component {
		return gameObject.GetComponent<T>();
	}

	// Calls the method by name, private ones too; one with no parameter is called without the value.
	internal void Call (string name, object value) {
		MethodInfo m;
		if(!methods.TryGetValue((GetType(), name), out m))
			methods[(GetType(), name)] = m = GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		if(m != null) m.Invoke(this, m.GetParameters().Length == 0 ? null : new object[] { value });
	}

	static void Send (GameObject g, string name, object value) {
		foreach(Component c in g.components.ToArray()) c.Call(name, value);
	}

	/// <summary>
	/// The options are ignored here and in the two methods below: a message nobody receives is
	/// dropped silently, whereas Unity logs an error under RequireReceiver.
	/// </summary>
	public void SendMessage (string name, object value, SendMessageOptions options) {
		Send(gameObject, name, value);
	}

	public void SendMessageUpwards (string name, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
		for(Transform t = transform; t != null; t = t.parent) Send(t.gameObject, name, value);
	}

	public void BroadcastMessage (string name, object value, SendMessageOptions options) {
		foreach(GameObject g in gameObject.Descendants()) Send(g, name, value);
	}

	internal void Remove () {
		if(destroyed) return;
		if(gameObject.active) Call("OnDisable", null);
		Call("OnDestroy", null);
		destroyed = true;
	}
}

public class MonoBehaviour : Component {}

// A child's position and turn follow its parent's; scale is not passed on.
public class Transform : Component {
	Transform parentTransform;
	internal List<Transform> children = new List<Transform>();
	Vector3 localPosition;
	public Quaternion localRotation;
	public Vector3 localScale = new Vector3(1, 1, 1);

	public Vector3 position {
		get { return parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition; }
		set { localPosition = parentTransform == null ? value : Quaternion.Euler(0, 0, -parentTransform.rotation.angle) * (value - parentTransform.position); }
	}

	public Quaternion rotation {
		get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
		set { localRotation = parentTransform == null ? value : Quaternion.Euler(0, 0, value.angle - parentTransform.rotation.angle); }
	}

	public Vector3 right { get { return rotation * new Vector3(1, 0, 0); } }
	public Vector3 up { get { return rotation * Vector3.up; } }
	public int childCount { get { return children.Count; } }

	// Setting it keeps the world position and turn.
	public Transform parent {
		get { return parentTransform; }
		set {
			Vector3 p = position;
			Quaternion r = rotation;
			SetParent(value);
			position = p;
			rotation = r;
		}
	}

	internal void SetParent (Transform value) {
		if(parentTransform != null) parentTransform.children.Remove(this);
		parentTransform = value;
		if(value != null) value.children.Add(this);
	}
}
}
