/*
 * Draws every registered sprite as one quad in a single mesh, rebuilt each LateUpdate with the
 * material of the first sprite in the list. Sprites register through the static instance and are
 * kept sorted by zindex, so the mesh order follows zindex.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
[RequireComponent(typeof(MeshFilter), typeof(MeshRenderer))]
public class SpriteSystem : MonoBehaviour {

    private static SpriteSystem _instance;
    private MeshFilter meshFilter;
    private Mesh mesh;
    private MeshRenderer meshRenderer;
    private Vector3[] vertices = new Vector3[1];
    private int[] triangles = new int[1];
    private Vector2[] uv = new Vector2[1];
    private Color[] colors = new Color[1];
    /// <summary>
    /// The static instance is assigned when the component object is constructed, which lets
    /// Sprite.OnEnable register through it.
    /// </summary>
    private SpriteSystem() {
        _instance = this;
    }
    private List<Sprite> sprites = new List<Sprite>();

    public static SpriteSystem instance {
        get { return _instance; }
    }

    public void AddSprite(Sprite s) {
        // FindLastIndex finds the last sprite whose zindex is not above the new one, or returns
        // -1. Inserting after it keeps the list ascending, with ties in arrival order. For
        // example, [0,0,2] plus 1 gives [0,0,1,2], and an empty list inserts at 0.
        int index = sprites.FindLastIndex(delegate(Sprite spr) { return spr.zindex <= s.zindex; });
        sprites.Insert(index + 1, s);
    }
    public void RemoveSprite(Sprite s) {
        sprites.Remove(s);
    }

    void Start() {
        meshFilter = GetComponent<MeshFilter>();
        meshRenderer = GetComponent<MeshRenderer>();
        mesh = new Mesh();
        meshFilter.mesh = mesh;
    }

    void OnEnable() {
    }

    void OnDisable() {

    }

    void OnDestroy() {

    }

    void LateUpdate() {
        // Clearing first leaves the mesh empty when there are no sprites, and it drops the old
        // triangles so the new vertex arrays can be assigned without stale indices.
        mesh.Clear();
        int count = sprites.Count;

        if(count > 0)
        {
            meshRenderer.material = sprites[0].material;
            // The vertex, uv and colour arrays only grow and are reused. Entries past count*4 keep
            // old data, but no triangle refers to them, because triangles is sized exactly each
            // frame.
            if(vertices.Length < count * 4){
                vertices = new Vector3[count * 4];
                uv = new Vector2[count * 4];
                colors = new Color[count * 4];
            }
            triangles = new int[count * 6];

			// The texture size turns pixel uv rectangles into 0-1 coordinates.
			Texture texture = meshRenderer.sharedMaterial.mainTexture;
            for (int i = 0; i < count; i++) {
                Sprite s = sprites[i];

                Vector3 co = s.transform.position;
                Vector3 right = s.transform.right;
                Vector3 up = s.transform.up;

                Vector2 pivot = s.pivot;
                Rect uvRect = s.uvs;

                int startIndex = i * 4;

                // The corners go bottom-left, top-left, top-right and bottom-right along the
                // sprite's rotated axes, shifted by pivot. transform.right and transform.up carry
                // no scale, so only width and height set the size.
                vertices[startIndex] = co + right * (-.5f - pivot.x) * s.width + up * (-.5f - pivot.y) * s.height;
                vertices[startIndex + 1] = co + right * (-.5f - pivot.x) * s.width + up * (.5f - pivot.y) * s.height;
                vertices[startIndex + 2] = co + right * (.5f - pivot.x) * s.width + up * (.5f - pivot.y) * s.height;
                vertices[startIndex + 3] = co + right * (.5f - pivot.x) * s.width + up * (-.5f - pivot.y) * s.height;

                colors[startIndex] = s.color;
                colors[startIndex + 1] = s.color;
                colors[startIndex + 2] = s.color;
                colors[startIndex + 3] = s.color;

                // v is flipped because the rectangle measures y from the top. On a 256-pixel
                // texture, a rectangle at y 0 with height 64 spans v from 0.75 to 1.
                uv[startIndex].x = uvRect.x / texture.width;
                uv[startIndex].y = 1 - (uvRect.y + uvRect.height) / texture.height;

                uv[startIndex + 1].x = uvRect.x / texture.width;
                uv[startIndex + 1].y = 1 - (uvRect.y) / texture.height;

                uv[startIndex + 2].x = (uvRect.x + uvRect.width) / texture.width;
                uv[startIndex + 2].y = 1 - (uvRect.y) / texture.height;

                uv[startIndex + 3].x = (uvRect.x + uvRect.width) / texture.width;
                uv[startIndex + 3].y = 1 - (uvRect.y + uvRect.height) / texture.height;
				
                int startTriangleIndex = i * 6;

                // When the product of x and y scale is not positive, each triangle's vertex order
                // is reversed, which flips which side of the quad is the front.
                if (s.transform.localScale.x * s.transform.localScale.y > 0) {
                    triangles[startTriangleIndex] = startIndex;
                    triangles[startTriangleIndex + 1] = startIndex + 1;
                    triangles[startTriangleIndex + 2] = startIndex + 2;
                    triangles[startTriangleIndex + 3] = startIndex;

                    triangles[startTriangleIndex + 4] = startIndex + 2;
                    triangles[startTriangleIndex + 5] = startIndex + 3;
                }
                else {
                    triangles[startTriangleIndex] = startIndex;
                    triangles[startTriangleIndex + 1] = startIndex + 2;
                    triangles[startTriangleIndex + 2] = startIndex + 1;
                    triangles[startTriangleIndex + 3] = startIndex;

                    triangles[startTriangleIndex + 4] = startIndex + 3;
                    triangles[startTriangleIndex + 5] = startIndex + 2;
                }
            }

            // Vertices are assigned before triangles so that every triangle index is within the
            // new vertex count.
            mesh.vertices = vertices;
            mesh.uv = uv;
            mesh.colors = colors;
            mesh.triangles = triangles;
        }
    }

}
