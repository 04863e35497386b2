using UnityEngine;

/// <summary>
/// The host: loads level 0, then reads lines "X Y B N" (the mouse at screen pixel X, Y, the left button held
/// if B is 1, then N frames) and after each shows what the screen holds,
/// with the screen position of each thing.
/// </summary>
public static class Program {

	public static void Main () {
		Level.Load();
		string line;
		while((line = System.Console.ReadLine()) != null){
			string[] w = line.Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
			if(w.Length < 4) continue;
			Input.mousePosition = new Vector3(float.Parse(w[0]), float.Parse(w[1]), 0);
			Input.button = w[2] == "1";
			for(int i = int.Parse(w[3]); i > 0; i--) Engine.Frame();
			Show();
		}
	}

	static void Show () {
		foreach(TextMesh t in Object.FindSceneObjectsOfType(typeof(TextMesh))) Print(t.text, t.transform.position);
		if(Level.gameOverScreen.active) System.Console.WriteLine("GAME OVER");
		foreach(TentacleSegment s in Object.FindSceneObjectsOfType(typeof(TentacleSegment)))
			if(s.collider) Print("segment", s.transform.position);
		foreach(Chest c in Object.FindSceneObjectsOfType(typeof(Chest))) Print("chest", c.transform.position);
		System.Console.WriteLine();
	}

	static void Print (string what, Vector3 p) {
		Vector3 s = Camera.mainCamera.WorldToScreenPoint(p);
		System.Console.WriteLine(what + " " + (int)s.x + " " + (int)s.y);
	}
}
