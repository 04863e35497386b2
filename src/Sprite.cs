/*
 * Holds the data for one textured quad that SpriteSystem draws. Registering on enable and removing
 * on disable keeps only active sprites in the batch. zindex is read only when the sprite is
 * inserted.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Sprite : MonoBehaviour {

    /// <summary>
    /// A pixel rectangle on the material's texture, with y measured from the top.
    /// </summary>
    public Rect uvs;

    public Material material;

    public Color color = Color.white;
	//RGB SHOULD BE 0 - 1
    public Vector2 pivot = Vector2.zero;

    public int zindex = 0;

    public float width;
    public float height;

    void OnEnable() {
        SpriteSystem.instance.AddSprite(this);
    }

    void OnDisable() {
        SpriteSystem.instance.RemoveSprite(this);
    }
}
