/*
 * Builds the single level from code. Load defines the project's tags, registers Build as level 0
 * and has the engine run it. Build makes every object through Make, which leaves it inactive and
 * records the objects meant for the scene. Templates such as the cannonball, the smoke puff, the
 * tentacle and the chest are handed to the scripts that use them. Only the recorded objects and
 * their children are switched on, at the very end.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Level 0, built in code as the engine would build it on loading the level. The art is missing: every
/// sprite takes a rect on one blank placeholder texture.
/// </summary>
public static class Level {

	/// <summary>
	/// Read by the host to tell whether the game is over; Build leaves it inactive.
	/// </summary>
	public static GameObject gameOverScreen;
	private static Material material;
	/// <summary>
	/// The objects that Build switches on once everything is in place.
	/// </summary>
	private static List<GameObject> scene = new List<GameObject>();

	public static void Load () {
		// The tags must be defined before any object is given one, since the tag setter throws on
		// an unknown tag; UnionWith makes a repeated Load harmless.
		GameObject.tags.UnionWith(new[] { "Cannonball", "Ship", "Chest", "Restart" });
		// Clearing first keeps Build at index 0, which Load(0) and any later reload run.
		Engine.levels.Clear();
		Engine.levels.Add(Build);
		Engine.Load(0);
	}

	static void Build () {
		Physics.gravity = new Vector3(0, -100, 0);
		material = new Material();
		material.mainTexture = new Texture();
		material.mainTexture.width = material.mainTexture.height = 512;
		// Engine.Load has already destroyed the previous build, so this keeps its objects from
		// being switched on again.
		scene.Clear();

		Make(null, 0, 0, true).AddComponent<SpriteSystem>();

		GameObject cam = Make(null, 200, -100, true);
		cam.tag = "MainCamera";
		cam.transform.position += Vector3.back * 100;
		// The camera's scale is 2 * orthographicSize / Screen.height, so half the height gives one
		// world unit per pixel: 720 gives 360 and scale 1. Integer division drops half a pixel on
		// an odd height.
		cam.AddComponent<Camera>().orthographicSize = Screen.height / 2;
		cam.AddComponent<FixCameraHeight>();

		GameObject water = Make(null, 200, -1000, true);
		// A trigger box 4000 by 2000 centred at (200, -1000) spans y from -2000 to 0, so the
		// water's surface lies at y 0.
		Box(water, 4000, 2000, true);
		Liquid liquid = water.AddComponent<Liquid>();
		liquid.density = 1;
		liquid.viscosity = 3;

		GameObject ball = Make(null, 0, 0, false);
		ball.tag = "Cannonball";
		Rigidbody ballBody = ball.AddComponent<Rigidbody>();
		Box(ball, 16, 16, false);
		AddSprite(ball, 16, 16, 3);
		ball.AddComponent<AutoDestroy>().timeToLive = 3;

		GameObject puff = Make(null, 0, 0, false);
		AddSprite(puff, 32, 32, 4);
		puff.AddComponent<AutoDestroy>().timeToLive = 0.5f;
		puff.AddComponent<SpriteGrow>();

		GameObject ship = Make(null, 0, 10, true);
		Rigidbody body = ship.AddComponent<Rigidbody>();
		body.mass = 200;
		ship.AddComponent<Buoyancy>().volume = 200;
		ship.AddComponent<SpringJoint>();
		ship.AddComponent<Ship>();
		for(int i = -1; i <= 1; i++){
			// Make sets the parent before the position, so (200 * i, 10) is a world position:
			// parts at x -200, 0 and 200.
			GameObject part = Make(ship.transform, 200 * i, 10, false);
			part.tag = "Ship";
			Box(part, 200, 60, false);
			AddSprite(part, 200, 60, 2);
			part.AddComponent<ShipPart>().text = part.AddComponent<TextMesh>();

			Cannon cannon = Make(ship.transform, 200 * i, 50, false).AddComponent<Cannon>();
			cannon.cannonball = ballBody;
			cannon.smokepuff = puff;
			AddSprite(cannon.gameObject, 40, 16, 2);
		}

		GameObject tentacle = Make(null, 0, 0, false);
		tentacle.AddComponent<Tentacle>();
		Transform parent = tentacle.transform;
		for(int i = 0; i < 6; i++){
			// Each segment hangs under the previous one at world y i * 75, so the six boxes, 80
			// high, run from 0 to 375 and each overlaps the next by 5.
			GameObject segment = Make(parent, 0, i * 75, false);
			Box(segment, 40, 80, true);
			AddSprite(segment, 40, 80, 1);
			segment.AddComponent<TentacleSegment>();
			segment.AddComponent<Wiggle>();
			parent = segment.transform;
		}

		GameObject chest = Make(null, 0, 0, false);
		chest.tag = "Chest";
		chest.AddComponent<Rigidbody>();
		chest.AddComponent<Buoyancy>().volume = 2;
		Box(chest, 40, 40, false);
		AddSprite(chest, 40, 40, 2);
		chest.AddComponent<Chest>();

		KrakenController kraken = Make(null, 0, 0, true).AddComponent<KrakenController>();
		kraken.tentacle = tentacle;
		kraken.chest = chest;
		kraken.chestInterval = 15;
		kraken.roundsText = Make(null, -400, 220, true).AddComponent<TextMesh>();
		kraken.highscoreText = Make(null, -400, 180, true).AddComponent<TextMesh>();

		GameObject cursor = Make(null, 0, 0, true);
		AddSprite(cursor, 48, 48, 6);

		gameOverScreen = Make(null, 200, 100, false);
		AddSprite(gameOverScreen, 400, 240, 5);
		GameObject restart = Make(gameOverScreen.transform, 200, 40, false);
		restart.tag = "Restart";
		Box(restart, 200, 60, false);

		UIController ui = Make(null, 0, 0, true).AddComponent<UIController>();
		ui.cursor = cursor;
		ui.gameOverScreen = gameOverScreen;

		// Each call also switches on the object's children, such as the ship's parts and cannons,
		// sending OnEnable to their components.
		foreach(GameObject g in scene) g.SetActiveRecursively(true);
	}

	/// <summary>
	/// Objects start inactive; those of the scene come into play once the level is built, the rest are only
	/// copied.
	/// </summary>
	static GameObject Make (Transform parent, float x, float y, bool inScene) {
		// The object starts inactive. Setting the parent before the position makes x and y world
		// coordinates.
		GameObject g = new GameObject();
		g.transform.parent = parent;
		g.transform.position = new Vector3(x, y, 0);
		if(inScene) scene.Add(g);
		return g;
	}

	static void Box (GameObject g, float width, float height, bool trigger) {
		BoxCollider box = g.AddComponent<BoxCollider>();
		box.size = new Vector3(width, height, 1);
		box.isTrigger = trigger;
	}

	static void AddSprite (GameObject g, float width, float height, int zindex) {
		Sprite s = g.AddComponent<Sprite>();
		s.material = material;
		s.uvs = new Rect(0, 0, width, height);
		s.width = width;
		s.height = height;
		s.zindex = zindex;
	}
}
