using UnityEngine;

[RequireComponent(typeof(Sprite))]
public class SpriteFlash : MonoBehaviour {
	
	public Color color;
	public Color toColor = Color.white;
	public float time;
	
	private float timeLeft;
	
	private Sprite sprite;
	// Use this for initialization
	void Start () {
		timeLeft = time;
		sprite = GetComponent<Sprite>();
	}
	
	// Update is called once per frame
	void Update () {
		// Fades from color to toColor over time seconds, then removes itself. A time of zero
		// removes it straight away.
		if(timeLeft > 0)
			sprite.color = Color.Lerp(toColor, color, timeLeft / time);
		else
			Destroy(this);
		timeLeft -= Time.deltaTime;
	}
}
