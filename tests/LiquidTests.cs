/*
 * Builds a level with a trigger box of liquid and two buoyant bodies resting on its surface, then
 * steps frames to check the enter event, the submerged fraction, the raised drag and the upward
 * push, and finally lifts both bodies out to check the leave event and the restored drag.
 */
using UnityEngine;
using Xunit;

public class LiquidTests {

	[Fact]
	public void BodyHalfUnderTheSurfaceIsPushedUp () {
		Liquid liquid = null;
		Rigidbody body = null, hull = null;
		Engine.levels.Clear();
		Engine.levels.Add(delegate {
			GameObject water = new GameObject();
			// Centre y = -50 with height 100 puts the surface at y = 0, so a 20-tall box centred
			// at y = 0 is half under it.
			water.transform.position = new Vector3(0, -50, 0);
			BoxCollider box = water.AddComponent<BoxCollider>();
			box.size = new Vector3(1000, 100, 1);
			box.isTrigger = true;
			liquid = water.AddComponent<Liquid>();
			liquid.density = 1;
			liquid.viscosity = 4;
			GameObject g = new GameObject();
			g.transform.position = new Vector3(30, 0, 0);
			body = g.AddComponent<Rigidbody>();
			body.drag = 0.5f;
			g.AddComponent<BoxCollider>().size = new Vector3(20, 20, 1);
			g.AddComponent<Buoyancy>().volume = 10;
			water.SetActiveRecursively(true);
			g.SetActiveRecursively(true);
			// A hull whose collider sits on a child.
			GameObject h = new GameObject();
			h.transform.position = new Vector3(30, 0, 0);
			hull = h.AddComponent<Rigidbody>();
			hull.drag = 0.5f;
			h.AddComponent<Buoyancy>();
			GameObject part = new GameObject();
			part.transform.parent = h.transform;
			part.transform.position = h.transform.position;
			part.AddComponent<BoxCollider>().size = new Vector3(20, 20, 1);
			h.SetActiveRecursively(true);
		});
		Engine.Load(0);
		Physics.gravity = new Vector3(0, -10, 0);
		// Up is a sentinel: if an event never fires, the equality asserts below fail.
		Vector3 entered = Vector3.up, left = Vector3.up;
		liquid.LiquidEntered += delegate(Liquid l, Collider c, Vector3 p) { entered = p; };
		liquid.LiquidLeft += delegate(Liquid l, Collider c, Vector3 p) { left = p; };

		Engine.Frame();
		Assert.Equal(new Vector3(30, 0, 0), entered);
		Engine.Frame();
		Assert.Equal(0.5f, body.GetComponent<Buoyancy>().submerged, 2);
		Assert.InRange(body.drag, 2.2f, 2.3f);
		// The hull has no volume set and its collider is on a child, yet it must get the same drag
		// as the body.
		Assert.InRange(hull.drag, 2.2f, 2.3f);
		Engine.Frame();
		Assert.True(body.velocity.y > 0);

		// Lifting both to y = 200 takes them fully out of the liquid, so drag must drop back to
		// its base of 0.5.
		body.transform.position = hull.transform.position = new Vector3(30, 200, 0);
		Engine.Frame();
		Assert.Equal(new Vector3(30, 0, 0), left);
		Assert.Equal(0.5f, body.drag);
		Assert.Equal(0.5f, hull.drag);
	}
}
