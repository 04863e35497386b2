/*
 * Multiplies the sprite's width and height by 1.005 every physics step, so the growth compounds.
 */
using UnityEngine;

[RequireComponent(typeof(Sprite))]
public class SpriteGrow : MonoBehaviour {
	
	private Sprite sprite;
	// Use this for initialization
	void Start () {
		sprite = GetComponent<Sprite>();
	}
	
	void FixedUpdate () {
		sprite.width *= 1.005f;
		sprite.height *= 1.005f;
	}
}
