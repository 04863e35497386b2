// Stand-in of the engine (no registry serves it): the camera, and the parts that draw, which only hold
// their data, for there is no renderer.
namespace UnityEngine {

public class Camera : Component {
	public float orthographicSize;

	public static Camera mainCamera {
		get { return Engine.All<Camera>().Find(c => c.tag == "MainCamera"); }
	}

	float scale { get { return 2 * orthographicSize / Screen.height; } }

	public Vector3 ScreenToWorldPoint (Vector3 p) {
		return transform.position + new Vector3((p.x - Screen.width / 2f) * scale, (p.y - Screen.height / 2f) * scale, p.z);
	}

	// For the host, which shows where things are on the screen.
	public Vector3 WorldToScreenPoint (Vector3 p) {
		Vector3 d = p - transform.position;
		return new Vector3(d.x / scale + Screen.width / 2f, d.y / scale + Screen.height / 2f, d.z);
	}

	public Ray ScreenPointToRay (Vector3 p) {
		Ray ray;
		ray.origin = ScreenToWorldPoint(p);
		return ray;
	}
}

public class TextMesh : Component {
	public string text;
}

public class Mesh : Object {
	public Vector3[] vertices;
	public Vector2[] uv;
	public Color[] colors;
	public int[] triangles;

	public void Clear () {
		vertices = new Vector3[0];
		uv = new Vector2[0];
		colors = new Color[0];
		triangles = new int[0];
	}
}

public class MeshFilter : Component {
	public Mesh mesh;
}

public class MeshRenderer : Component {
	public Material material;
	public Material sharedMaterial { get { return material; } }
}

public class Material : Object {
	public Texture mainTexture;
}

public class Texture : Object {
	public int width, height;
}
}
