// The start: does the engine's part. It builds the scene the Unity scene would hold, runs its
// frames, feeds typed taps and prints what the game shows.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Scene {
	/// <summary>
	/// Every object Make creates, keyed by name; a second Make with the same name replaces the
	/// entry. Text reads UI labels from here.
	/// </summary>
	public static readonly Dictionary<string, GameObject> objects = new Dictionary<string, GameObject>();

	static GameObject Make(string name, string tag = "Untagged") => objects[name] = new GameObject(name) { tag = tag };

	/// <summary>
	/// While kinematic, the physics step never moves it, yet it still gets contacts. Its
	/// half-extents are half its scale: scale (1, 0.5, 1) spans 0.25 above and below the centre.
	/// </summary>
	static GameObject Body(string name, string tag, Vector3 position, Vector3 scale) {
		var o = Make(name, tag);
		o.transform.position = position;
		o.transform.localScale = scale;
		o.AddComponent<BoxCollider>();
		o.AddComponent<Rigidbody>().isKinematic = true;
		return o;
	}

	static GameObject Child(GameObject parent, string name) {
		var child = Make(name);
		child.transform.parent = parent.transform;
		return child;
	}

	// The ClimbHeavens object comes first, so that its Start runs before Character's.
	public static Character Build() {
		var game = Make("ClimbHeavens").AddComponent<ClimbHeavens>();
		// Platform, obstacle and diamond are prefabs. They get their behaviours and are then
		// deactivated below, so their own behaviours don't run and tag searches skip them.
		var platform = Body("platform", "platform", Vector3.zero, new Vector3(1, 0.5f, 1));
		platform.AddComponent<FallingAction>();
		var obstacle = Body("obstacle", "obstacle", Vector3.zero, new Vector3(1, 0.5f, 1));
		Child(obstacle, "zhui");
		obstacle.AddComponent<FallingActionZhui>();
		var diamond = Make("diamond", "dimond");
		diamond.AddComponent<BoxCollider>().size = new Vector3(0.01f, 0.01f, 0.01f);
		diamond.AddComponent<Dimond>();
		foreach (var prefab in new[] { platform, obstacle, diamond })
			prefab.SetActive(false);
		game._obsObj00 = obstacle;

		Body("start", "platform", Vector3.zero, new Vector3(1, 0.5f, 1));
		// The player's box is half as big, with a half-height of 0.25. At y 0.5 its bottom meets
		// the start platform's top at 0.25.
		var player = Body("character", "Player", new Vector3(0, 0.5f, 0), new Vector3(0.5f, 0.5f, 0.5f));
		Child(player, "shadow");
		var character = player.AddComponent<Character>();
		character._platfrom = platform;
		character._dimond = diamond;

		game.fallSnd = Make("fall").AddComponent<AudioSource>();
		game.pointSnd = Make("point").AddComponent<AudioSource>();
		game.colisionSnd = Make("collision").AddComponent<AudioSource>();
		game.ClickSnd = Make("click").AddComponent<AudioSource>();
		game.dimondSnd = Make("diamond sound").AddComponent<AudioSource>();

		foreach (var name in new[] { "ScoreText", "ScoreNum", "RecordNum", "dimondNum" })
			Make(name).AddComponent<Text>();
		Make("BgMask_l").AddComponent<Image>().color = new Color(1, 1, 1, 0);
		// These exist only to be found by name or shown and hidden; they carry no components.
		foreach (var name in new[] { "GameOverText", "TeachTag", "BgMask_r", "BottomButton", "HomeBtn", "VideoBtn", "newBest", "WrongTapText", "DeadParticles" })
			Make(name);
		Make("watchVideo", "watchVideo");
		Make("GameOver", "GameOver");

		var camera = Make("Main Camera");
		camera.transform.position = new Vector3(6, 8, -6);
		camera.AddComponent<CameraFollowHome>().BGMusic = Make("BGMusic");
		Make("HomeControl").AddComponent<HomeControl>()._character = player;
		Make("cloud1").AddComponent<CloudMove>().xSpeed = 0.5f;
		Make("cloud2").AddComponent<CloudMove2>().xSpeed = 0.3f;

		// Three child parts sit at local (1, 0.5, 0), (2, 1, 0) and (3, 1.5, 0). Each has a
		// one-triangle mesh and its own material for combineMesh to merge.
		var stairs = Make("stairs");
		stairs.AddComponent<combineMesh>();
		stairs.AddComponent<MeshFilter>().mesh = new Mesh();
		stairs.AddComponent<MeshRenderer>().sharedMaterial = new Material { name = "stairs" };
		for (int i = 1; i <= 3; i++) {
			var part = Child(stairs, "part" + i);
			part.transform.localPosition = new Vector3(i, i * 0.5f, 0);
			part.AddComponent<MeshFilter>().sharedMesh = new Mesh { vertices = new[] { Vector3.zero, new Vector3(1, 0, 0), new Vector3(0, 0, 1) } };
			part.AddComponent<MeshRenderer>().sharedMaterial = new Material { name = "part" + i };
		}
		return character;
	}

	// The step beside the character one step higher: left (x-1) or right (z+1).
	public static string NextStep(Character character) {
		if (!character)
			return "none";
		var p = character.transform.position;
		// A platform counts when an active platform-tagged object lies within 0.1 of the given x
		// and z and of the character's own y. The character sits 0.5 above its platform, so a
		// platform at its height is one step up. From (0, 0.5, 0) it checks (-1, 0.5, 0), then (0,
		// 0.5, 1).
		bool At(float x, float z) => GameObject.FindGameObjectsWithTag("platform").Any(o =>
			Math.Abs(o.transform.position.x - x) < 0.1f && Math.Abs(o.transform.position.z - z) < 0.1f && Math.Abs(o.transform.position.y - p.y) < 0.1f);
		// Left is tested first, so when both steps exist the answer is left.
		return At(p.x - 1, p.z) ? "left" : At(p.x, p.z + 1) ? "right" : "none";
	}

	static string Text(string name) => objects[name].GetComponent<Text>().text;

	public static void Main(string[] args) {
		Host.SetDevice(1080, 1920);
		// A first argument seeds the random generator so runs repeat; it must be an integer, or
		// int.Parse throws.
		if (args.Length > 0)
			UnityEngine.Random.InitState(int.Parse(args[0]));
		var character = Build();
		Host.Step();
		Console.WriteLine("Type l or r to touch the left or right half of the screen, kl or kr for the arrow keys; one a line.");
		Console.WriteLine($"next step {NextStep(character)}");
		string line;
		// Stops at game over (state 1) or at the end of input.
		while (ClimbHeavens._gameState != 1 && (line = Console.ReadLine()) != null) {
			switch (line = line.Trim()) {
				case "l": case "r":
					// On the 1080 by 1920 screen this touches (270, 960) for l or (810, 960) for
					// r, for one frame only.
					Host.touches.Add(new Vector2(Screen.width * (line == "l" ? 0.25f : 0.75f), Screen.height / 2f));
					Host.Step();
					Host.touches.Clear();
					break;
				case "kl": case "kr":
					Host.keys.Add(line == "kl" ? KeyCode.LeftArrow : KeyCode.RightArrow);
					// The arrow is held while onTap2 is called directly and for one frame after,
					// then released.
					character.onTap2();
					Host.Step();
					Host.keys.Clear();
					break;
				default:
					// Any other line runs no frames and prints nothing.
					continue;
			}
			// Low steps crumble 0.4 s after a landing, so frames run only until the character lands
			// (the score changes) and 0.2 s more, or 1.5 s at most.
			string score = Text("ScoreText");
			// At 0.02 s a frame, 1.5 s is at most 75 frames; Run(0.2f) adds 10 more.
			for (float t = 0; t < 1.5f && ClimbHeavens._gameState != 1; t += Time.deltaTime) {
				Host.Step();
				if (Text("ScoreText") != score) {
					Host.Run(0.2f);
					break;
				}
			}
			Console.WriteLine($"score {Text("ScoreText")}, state {ClimbHeavens._gameState}, diamonds {ClimbHeavens.dimondsNum}, next step {NextStep(character)}");
		}
		if (ClimbHeavens._gameState == 1)
			Console.WriteLine($"game over: score {Text("ScoreNum")}, best {Text("RecordNum")}, diamonds {Text("dimondNum")}, "
				+ $"new best {(objects["newBest"].activeSelf ? "shown" : "hidden")}, video button {(objects["watchVideo"].activeSelf ? "shown" : "hidden")}");
	}
}
