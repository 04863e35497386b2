/*
 * Builds four sprites with mixed zindex, one mirrored, and checks that the sprite system packs
 * them into one mesh in zindex order with pixel rects turned into flipped UVs, then that
 * destroying a sprite removes its quad.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class SpriteSystemTests {

	[Fact]
	public void SpritesAreBatchedInZindexOrder () {
		Sprite[] sprites = new Sprite[4];
		Engine.levels.Clear();
		Engine.levels.Add(delegate {
			Material material = new Material();
			material.mainTexture = new Texture();
			material.mainTexture.width = 512;
			material.mainTexture.height = 256;
			GameObject system = new GameObject();
			system.AddComponent<SpriteSystem>();
			system.SetActiveRecursively(true);
			int[] zindex = { 2, 0, 1, 0 };
			for(int i = 0; i < 4; i++){
				GameObject g = new GameObject();
				g.transform.position = new Vector3(i * 100, 0, 0);
				Sprite s = sprites[i] = g.AddComponent<Sprite>();
				s.zindex = zindex[i];
				s.material = material;
				s.color = new Color(i / 4f, 0, 0, 1);
				s.uvs = new Rect(64, 32, 128, 64);
				s.width = 10;
				s.height = 20;
				g.SetActiveRecursively(true);
			}
			sprites[3].transform.localScale = new Vector3(-1, 1, 1);
		});
		Engine.Load(0);
		Engine.Frame();
		Mesh mesh = ((SpriteSystem)Object.FindObjectOfType(typeof(SpriteSystem))).GetComponent<MeshFilter>().mesh;

		// Sorted by zindex with ties kept in creation order: sprite 1 (0), sprite 3 (0), sprite 2
		// (1), sprite 0 (2).
		int[] order = { 1, 3, 2, 0 };
		for(int k = 0; k < 4; k++){
			Assert.Equal(sprites[order[k]].color, mesh.colors[k * 4 + 3]);
			// The first vertex is the left edge, position minus half of width 10.
			Assert.Equal(order[k] * 100 - 5, mesh.vertices[k * 4].x);
		}
		Assert.Equal(64 / 512f, mesh.uv[0].x);
		// Pixel y 32 plus height 64 gives 96, flipped against the 256 texture height.
		Assert.Equal(1 - 96 / 256f, mesh.uv[0].y);
		Assert.Equal(192 / 512f, mesh.uv[2].x);
		Assert.Equal(1 - 32 / 256f, mesh.uv[2].y);
		// The second quad is the mirrored sprite 3, so its winding is reversed.
		Assert.Equal(new[] { 0, 1, 2, 0, 2, 3, 4, 6, 5, 4, 7, 6 }, mesh.triangles[0..12]);

		Object.Destroy(sprites[2].gameObject);
		Engine.Frame();
		Engine.Frame();
		// Three quads of six indices remain, and sprite 0 now starts the third quad at vertex 8.
		Assert.Equal(18, mesh.triangles.Length);
		Assert.Equal(sprites[0].color, mesh.colors[8]);
	}
}
