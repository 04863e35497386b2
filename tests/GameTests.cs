/*
 * Plays the level that Level builds through Engine.Frame, steering it only through Input and a few
 * public fields. The tests check firing, tentacle waves and kills, strikes on the ship, game over
 * and restart, chest repairs and the camera size. The constructor resets the stored high score,
 * the button and the screen height and rebuilds the level, so each test starts from a fresh build
 * although the engine's state is static. The helpers find components through Engine.All and
 * Object.FindObjectOfType, which see active objects only.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Xunit;
using static UnityEngine.Engine;

// Counts the ship's reports that a part is lost.
class KilledReports : MonoBehaviour {
	public int count;
	void Killed () { count++; }
}

// Each test plays level 0 as the example builds it: the mouse, the button and frames.
public class GameTests {

	public GameTests () {
		// SetInt also writes the prefs file, so a high score from an earlier run or test cannot
		// leak in.
		PlayerPrefs.SetInt("highscore", 0);
		Input.button = false;
		// CameraKeepsOnePixelAUnit changes this static value, so it is set back before every
		// build.
		Screen.height = 720;
		Level.Load();
	}

	static void Frames (int n) {
		for(int i = 0; i < n; i++) Engine.Frame();
	}

	static Vector3 OnScreen (Component c) {
		return Camera.mainCamera.WorldToScreenPoint(c.transform.position);
	}

	/// <summary>
	/// Input.down is true only when the button is held now and was not in the frame before, so the
	/// press counts as a fresh click in the first frame only.
	/// </summary>
	static void Click (Vector3 screen) {
		Input.mousePosition = screen;
		Input.button = true;
		Engine.Frame();
		Input.button = false;
		Engine.Frame();
	}

	/// <summary>
	/// Texts come in the order of the engine's object list, which the exact string at the restart
	/// check depends on.
	/// </summary>
	static string Texts () {
		return string.Join("|", All<TextMesh>().Select(t => t.text));
	}

	static T One<T> () where T : Component {
		return (T)Object.FindObjectOfType(typeof(T));
	}

	static Rect Cursor () {
		return One<UIController>().cursor.GetComponent<Sprite>().uvs;
	}

	/// <summary>
	/// The inactive template is left out by All, and the smoke puffs have AutoDestroy without a
	/// Rigidbody, so only live cannonballs match.
	/// </summary>
	static Rigidbody[] Cannonballs () {
		return All<Rigidbody>().Where(r => r.GetComponent<AutoDestroy>()).ToArray();
	}

	[Fact]
	public void HeldButtonFiresTheCannonsInTurnTowardTheMouse () {
		List<Cannon> cannons = All<Cannon>();
		Input.mousePosition = new Vector3(300, 100, 0);
		// With a 1280 by 720 screen, scale 1 and the camera at (200, -100), the point (300, 100)
		// maps to x 200 + 300 - 640 = -140 and y -100 + 100 - 360 = -360.
		Vector3 target = Camera.mainCamera.ScreenToWorldPoint(Input.mousePosition);
		Frames(60);
		Assert.Empty(Cannonballs());
		Assert.Equal(target + Vector3.forward * 100, One<UIController>().cursor.transform.position);

		Input.button = true;
		Dictionary<Cannon, List<int>> shots = cannons.ToDictionary(c => c, c => new List<int>());
		HashSet<Rigidbody> seen = new HashSet<Rigidbody>();
		for(int f = 0; f < 120; f++){
			Engine.Frame();
			foreach(Rigidbody ball in Cannonballs().Where(seen.Add)){
				Vector3 p = ball.transform.position;
				// On its first frame a ball still sits at the x and y of the cannon that fired it,
				// which identifies that cannon.
				Cannon from = cannons.Single(c => (c.transform.position - p).x == 0 && (c.transform.position - p).y == 0);
				shots[from].Add(f);
				Vector3 d = target - p;
				Assert.True(d.x * ball.velocity.x + d.y * ball.velocity.y > 0);
				// A positive dot product means the ball heads toward the target, and a cross
				// product near zero means its velocity points along the line to it.
				Assert.Equal(0, (d.x * ball.velocity.y - d.y * ball.velocity.x) / 500, 1);
			}
		}
		foreach(List<int> frames in shots.Values){
			// In 120 frames, or 2 seconds, each cannon fires three or four times, at least 30
			// frames apart.
			Assert.InRange(frames.Count, 3, 4);
			for(int i = 1; i < frames.Count; i++) Assert.True(frames[i] - frames[i - 1] >= 30);
		}
		// An AutoDestroy without a rigidbody is a smoke puff. Puffs live 0.5 s, or 30 frames, so
		// 31 frames after firing stops, none are left.
		Assert.Contains(All<AutoDestroy>(), a => !a.rigidbody);
		Input.button = false;
		Frames(31);
		Assert.DoesNotContain(All<AutoDestroy>(), a => !a.rigidbody);
	}

	[Fact]
	public void WavesRiseAndGrow () {
		Engine.Frame();
		Tentacle first = Assert.Single(All<Tentacle>());
		float y = first.transform.position.y;
		Assert.True(y < -1000);
		Frames(60);
		Assert.True(first.transform.position.y > y);
		Frames(900);
		Assert.InRange(first.transform.position.y, -400, -398);

		for(int wave = 2; wave <= 5; wave++){
			foreach(Tentacle t in All<Tentacle>()) Object.Destroy(t.gameObject);
			Frames(2);
			Assert.Equal(wave == 5 ? 2 : 1, All<Tentacle>().Count);
		}
	}

	[Fact]
	public void TwoHitsKillASegmentAndTheOnesAboveIt () {
		Frames(700);
		Tentacle tentacle = All<Tentacle>()[0];
		List<TentacleSegment> chain = new List<TentacleSegment>();
		// The chain runs from the segment under the tentacle's root upward; the walk stops at the
		// segment with no child.
		for(Transform t = tentacle.transform; t.childCount > 0; t = chain.Last().transform)
			chain.Add(All<TentacleSegment>().Single(s => s.transform.parent == t));
		Input.button = true;
		bool flashed = false;
		int killed = -1;
		for(int f = 0; f < 1200 && killed < 0; f++){
			// The mouse follows the highest segment that still has a collider.
			Input.mousePosition = OnScreen(chain.Last(s => s.collider));
			Engine.Frame();
			foreach(TentacleSegment s in chain.Where(s => s.GetComponent<SpriteFlash>() && !s.GetComponent<SpriteGrow>())){
				Assert.Equal(Color.red, s.GetComponent<SpriteFlash>().color);
				Assert.NotNull(s.transform.parent);
				flashed = true;
			}
			killed = chain.FindIndex(s => s.GetComponent<SpriteGrow>());
		}
		Assert.True(flashed);
		Assert.True(killed >= 0);
		for(int i = 0; i < chain.Count; i++)
			Assert.Equal(i >= killed, chain[i].transform.parent == null && chain[i].GetComponent<SpriteGrow>());
		Frames(110);
		Assert.True(chain[killed]);
		Frames(10);
		// The killed segment lasts more than 110 frames and is gone within 120.
		Assert.False(chain[killed]);

		for(int f = 0; f < 1800 && tentacle; f++){
			TentacleSegment low = chain.FirstOrDefault(s => s && s.collider);
			if(low) Input.mousePosition = OnScreen(low);
			Engine.Frame();
		}
		Assert.False(tentacle);
		Engine.Frame();
		Assert.Contains("Killed 1 tentacles|Highest: 1", Texts());
		Level.Load();
		Engine.Frame();
		// The tentacle count starts again at 0, while the highest count is read back from the
		// stored prefs.
		Assert.Contains("Killed 0 tentacles|Highest: 1", Texts());
	}

	/// <summary>
	/// Waits up to 3000 frames, or 50 s, for any part to fall below 1000 health; null means no
	/// strike came.
	/// </summary>
	static ShipPart StruckPart () {
		for(int f = 0; f < 3000; f++){
			Engine.Frame();
			foreach(ShipPart p in All<ShipPart>()) if(p.health < 1000) return p;
		}
		return null;
	}

	[Fact]
	public void StrikeHurtsAPartAndMovesTheShip () {
		Rigidbody ship = One<Ship>().rigidbody;
		ShipPart part = StruckPart();
		Assert.Equal(999, part.health);
		// 999 of 1000 must show as 99%, so the shown figure is not rounded up.
		Assert.Equal("99%", part.text.text);
		Assert.Equal(Color.red, part.GetComponent<SpriteFlash>().color);
		Assert.NotEqual(0, ship.velocity.x);
	}

	[Fact]
	public void LastStrikeEndsTheGameAndRestartPlaysAgain () {
		PlayerPrefs.SetInt("highscore", 3);
		foreach(ShipPart p in All<ShipPart>()) p.health = 1;
		KilledReports reports = One<Ship>().gameObject.AddComponent<KilledReports>();
		Input.mousePosition = new Vector3(100, 100, 0);
		for(int f = 0; f < 3000 && !Level.gameOverScreen.active; f++) Engine.Frame();
		Assert.True(Level.gameOverScreen.active);
		int reported = reports.count;
		// A second hit on a part that is already dead must send no further report.
		All<ShipPart>().First(p => p.health == 0).SendMessage("OnTentacleHit", null, SendMessageOptions.DontRequireReceiver);
		Assert.Equal(reported, reports.count);
		Assert.Equal(new Rect(355, 91, 48, 48), Cursor());
		Transform ship = One<Ship>().transform;
		float y = ship.position.y;
		Input.button = true;
		Frames(60);
		Assert.Empty(Cannonballs());
		Assert.True(ship.position.y < y - 10);

		Input.button = false;
		// One released frame first, so the press in Click counts as a fresh click.
		Engine.Frame();
		Click(OnScreen(All<Collider>().Single(c => c.tag == "Restart")));
		Assert.False(Level.gameOverScreen.active);
		Assert.Equal("100%|100%|100%|Killed 0 tentacles|Highest: 3", Texts());
	}

	[Fact]
	public void ChestRepairsAPart () {
		KrakenController kraken = One<KrakenController>();
		kraken.chestInterval = 1;
		Frames(62);
		Chest chest = Assert.Single(All<Chest>());
		Assert.Equal(676, chest.transform.position.x);
		Assert.InRange(chest.transform.position.y, -130, -128);
		Frames(30);
		Assert.True(chest.transform.position.y > -128);

		Click(OnScreen(chest));
		Assert.Equal("Untagged", chest.tag);
		Assert.Equal(new Rect(404, 43, 48, 48), Cursor());
		Frames(59);
		Assert.False(chest);
		ShipPart part = All<ShipPart>()[0];
		part.health = 400;
		// A click on nothing must leave the chest's repair unspent: the health and the cursor stay
		// as they were.
		Click(new Vector3(100, 100, 0));
		Assert.Equal(new Rect(404, 43, 48, 48), Cursor());
		Assert.Equal(400, part.health);
		Click(OnScreen(part));
		Assert.Equal("90%", part.text.text);
		Assert.Equal(new Rect(355, 43, 48, 48), Cursor());

		// The chest that was used has lost its tag, so this picks one that spawned since.
		Click(OnScreen(All<Chest>().First(c => c.tag == "Chest")));
		Click(OnScreen(part));
		Assert.Equal("100%", part.text.text);
	}

	[Fact]
	public void SinkingChestIsRemoved () {
		KrakenController kraken = One<KrakenController>();
		// With no buoyancy the chest sinks, and it must be removed near y -400.
		kraken.chest.GetComponent<Buoyancy>().volume = 0;
		Frames((int)kraken.chestInterval * 60 + 2);
		Chest chest = All<Chest>()[0];
		float y = 0;
		for(int f = 0; f < 1200 && chest; f++){
			y = chest.transform.position.y;
			Engine.Frame();
		}
		Assert.False(chest);
		Assert.InRange(y, -401, -399);
	}

	[Fact]
	public void CameraKeepsOnePixelAUnit () {
		Screen.height = 600;
		Engine.Frame();
		// One frame after the height changes to 600, the camera's size follows it to 300, half the
		// height.
		Assert.Equal(300, Camera.mainCamera.orthographicSize);
	}
}
