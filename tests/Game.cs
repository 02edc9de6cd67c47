using System;
using System.IO;
using UnityEngine;

// A new game in the example's scene, and taps as the example feeds them.
static class Game {
	public static Character Start(bool keepPrefs = false) {
		Host.Clear();
		if (!keepPrefs)
			PlayerPrefs.DeleteAll();
		Character.Score = 0;
		ClimbHeavens.dimondsNum = 0;
		Host.SetDevice(1080, 1920);
		UnityEngine.Random.InitState(3); // steps: left, right, right
		var character = Scene.Build();
		Host.Step();
		return character;
	}

	// The cell of the next step that way: one over, at the character's height (it lands 0.5 above).
	public static Vector3 Beside(Character character, bool left) =>
		character.transform.position + (left ? new Vector3(-1, 0, 0) : new Vector3(0, 0, 1));

	// Touches one half for a frame, then runs the given time; returns what was printed.
	public static string Tap(bool left, float seconds = 0.2f) {
		var output = new StringWriter();
		var console = Console.Out;
		Console.SetOut(output);
		Host.touches.Add(new Vector2(Screen.width * (left ? 0.25f : 0.75f), 10));
		Host.Step();
		Host.touches.Clear();
		Host.Run(seconds);
		Console.SetOut(console);
		return output.ToString();
	}
}
