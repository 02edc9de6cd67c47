/*
 * Xunit tests that drive the game through Game.Start, Game.Tap, Host.Run and Host.Step, then check
 * named scene objects, the static state on ClimbHeavens and Character, and the loaded materials.
 * The text that Game.Tap returns is searched for "sound:" and "ad:" markers. Vectors are compared
 * by their ToString text, so float noise below the printed precision does not fail a test. Each
 * test calls Game.Start first; only calls that pass keepPrefs: true are expected to carry
 * PlayerPrefs, such as the best score and the diamonds, into the next game.
 */
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameTests {
	/// <summary>
	/// Reads the string of the UI Text component on the scene object with this name.
	/// </summary>
	static string Text(string name) => Scene.objects[name].GetComponent<Text>().text;
	/// <summary>
	/// Single throws unless exactly one platform prints the same as p, so two steps sharing a spot
	/// fail the test.
	/// </summary>
	static GameObject PlatformAt(Vector3 p) => GameObject.FindGameObjectsWithTag("platform")
		.Single(o => (o.transform.position - p).ToString() == Vector3.zero.ToString());

	[Fact]
	public void StartLaysFiveStepsAndHidesTheGameOverScreen() {
		Game.Start();
		// The object named "start" is left out, so only the five laid steps are counted, half a
		// unit apart from 0.5 to 2.5.
		var heights = GameObject.FindGameObjectsWithTag("platform").Where(o => o.name != "start").Select(o => o.transform.position.y);
		Assert.Equal(new[] { 0.5f, 1, 1.5f, 2, 2.5f }, heights.OrderBy(y => y));
		Assert.Equal(0, ClimbHeavens._gameState);
		foreach (var name in new[] { "newBest", "watchVideo", "GameOver", "DeadParticles" })
			Assert.False(Scene.objects[name].activeSelf);
		Assert.Same(Resources.LoadAll<Texture2D>("platTexture/")[0], ((Material)Resources.Load("platform_material")).mainTexture);
		Assert.Contains(((Material)Resources.Load("background")).mainTexture, Resources.LoadAll<Texture2D>("images/"));
	}

	[Fact]
	public void TapsJumpOneStepAndTheNewStepDropsIntoPlace() {
		var character = Game.Start();
		// The target is taken before tapping, because Beside depends on where the character stands
		// now; the landing point is half a unit above that step.
		var left = Game.Beside(character, true) + new Vector3(0, 0.5f, 0);
		Game.Tap(true);
		Assert.Equal(2, ClimbHeavens._gameState);
		Assert.False(Scene.objects["TeachTag"].activeSelf);
		Assert.Equal(left.ToString(), character.transform.position.ToString());

		var right = Game.Beside(character, false) + new Vector3(0, 0.5f, 0);
		// With 0 as the second argument, the newest step is still above 4.5; after 0.3 s more it
		// is expected to have settled at 3.5.
		Game.Tap(false, 0);
		var newest = GameObject.FindGameObjectsWithTag("platform").OrderBy(o => o.transform.position.y).Last();
		Assert.True(newest.transform.position.y > 4.5f);
		Host.Run(0.3f);
		Assert.Equal(right.ToString(), character.transform.position.ToString());
		Assert.Equal(3.5f, newest.transform.position.y, 3);
	}

	[Fact]
	public void ArrowKeysJumpThroughOnTap2() {
		var character = Game.Start();
		var left = Game.Beside(character, true) + new Vector3(0, 0.5f, 0);
		// The key is held for one Host.Step after onTap2 and cleared before time runs on, so only
		// one jump should follow.
		Host.keys.Add(KeyCode.LeftArrow);
		character.onTap2();
		Host.Step();
		Host.keys.Clear();
		Host.Run(0.1f);
		Assert.Equal(2, ClimbHeavens._gameState);
		Assert.Equal(left.ToString(), character.transform.position.ToString());
	}

	[Fact]
	public void LandingScoresAndChangesTheTextureEveryFiftyAndLowStepsCrumble() {
		var character = Game.Start();
		// Starting at 48, one landing is expected to show 50, the score at which the platform
		// texture moves to index 1.
		Character.Score = 48;
		var step = PlatformAt(Game.Beside(character, true));
		string output = Game.Tap(true);
		Assert.Equal("50", Text("ScoreText"));
		Assert.Same(Resources.LoadAll<Texture2D>("platTexture/")[1], ((Material)Resources.Load("platform_material")).mainTexture);
		Assert.Contains("sound: point", output);
		// The step just left is still active at 0.7 s and recycled by 0.9 s.
		Host.Run(0.7f);
		Assert.True(step.activeSelf);
		Host.Run(0.2f);
		Assert.False(step.activeSelf);
	}

	[Fact]
	public void ADiamondOnTheNextStepGrowsAndIsCollected() {
		var character = Game.Start();
		// The diamond sits a quarter unit above the left step; by 0.4 s it has grown to a scale of
		// (30, 30, 45).
		var diamond = character._dimond.Spawn(Game.Beside(character, true) + new Vector3(0, 0.25f, 0), Quaternion.identity);
		Host.Run(0.4f);
		Assert.Equal(new Vector3(30, 30, 45).ToString(), diamond.transform.localScale.ToString());
		string output = Game.Tap(true);
		Assert.Equal(1, ClimbHeavens.dimondsNum);
		Assert.False(diamond.activeSelf);
		Assert.Contains("sound: diamond", output);
	}

	[Fact]
	public void HittingAnObstacleOrFallingEndsTheGame() {
		var character = Game.Start();
		var obstacle = ClimbHeavens._obsObj0.Spawn(Game.Beside(character, false), Quaternion.identity);
		string output = Game.Tap(false, 0.3f);
		Assert.Contains("sound: collision", output);
		Assert.True(Scene.objects["DeadParticles"].activeSelf);
		Assert.Equal(obstacle.transform.position.ToString(), Scene.objects["DeadParticles"].transform.position.ToString());
		Assert.Equal(1, ClimbHeavens._gameState);
		// A destroyed Unity object converts to false, so this checks that the character was
		// removed.
		Assert.False(character);

		Game.Start();
		output = Game.Tap(false, 1.5f);
		Assert.Contains("sound: fall", output);
		Assert.Equal(1, ClimbHeavens._gameState);
	}

	[Fact]
	public void GameOverKeepsTheBestAndTheDiamondsAndShowsAds() {
		Game.Start();
		// With AdsFlag at 4, the first game over shows watchVideo but no ad; the second game,
		// which keeps prefs, shows one.
		ClimbHeavens.AdsFlag = 4;
		Game.Tap(true);
		ClimbHeavens.dimondsNum = 2;
		string output = Game.Tap(true, 1.5f);
		Assert.Equal(new[] { "2", "2", "2" }, new[] { Text("ScoreNum"), Text("RecordNum"), Text("dimondNum") });
		Assert.True(Scene.objects["newBest"].activeSelf);
		Assert.True(Scene.objects["watchVideo"].activeSelf);
		Assert.DoesNotContain("ad:", output);

		Game.Start(keepPrefs: true);
		output = Game.Tap(false, 1.5f);
		// The new score is 1, while the record (2) and the diamonds (2) persist through the kept
		// prefs.
		Assert.Equal(new[] { "1", "2", "2" }, new[] { Text("ScoreNum"), Text("RecordNum"), Text("dimondNum") });
		Assert.False(Scene.objects["newBest"].activeSelf);
		Assert.Contains("ad:", output);

		// The "ADS" pref set to "NONE" suppresses the ad even with AdsFlag at 5.
		PlayerPrefs.SetString("ADS", "NONE");
		ClimbHeavens.AdsFlag = 5;
		Game.Start(keepPrefs: true);
		Assert.DoesNotContain("ad:", Game.Tap(false, 1.5f));
	}

	[Fact]
	public void SoundOffPlaysNothing() {
		PlayerPrefs.DeleteAll();
		// With isSoundOn set to 1 and prefs kept, a collision is expected to print no sound.
		PlayerPrefs.SetInt("isSoundOn", 1);
		var character = Game.Start(keepPrefs: true);
		ClimbHeavens._obsObj0.Spawn(Game.Beside(character, false), Quaternion.identity);
		Assert.DoesNotContain("sound:", Game.Tap(false, 0.3f));
	}

	[Fact]
	public void TheHomeCameraTurnsToItsBlendedPointAndTheMusicOutlivesTheScene() {
		Game.Start();
		var camera = Scene.objects["Main Camera"].transform;
		// Lerp from (6, 8, -6) toward the character's (2, 5.3, -2) by 15 x 0.02, less (4.5, 5, -4.5).
		var toward = new Vector3(0.3f, 2.19f, -0.3f) - camera.position;
		// The camera's forward is its rotation applied to +Z, and it must match the normalized
		// direction toward the blended point.
		var forward = camera.rotation * new Vector3(0, 0, 1);
		Assert.Equal((toward * (1 / System.MathF.Sqrt(toward.x * toward.x + toward.y * toward.y + toward.z * toward.z))).ToString(), forward.ToString());
		// After Host.Clear, BGMusic remains while the camera is gone.
		Host.Clear();
		Assert.True(Scene.objects["BGMusic"]);
		Assert.False(camera);
	}

	[Fact]
	public void CloudsScrollTheirOffsets() {
		Game.Start();
		Host.Run(2.48f);
		Vector2 cloud1 = ((Material)Resources.Load("cloud1")).mainTextureOffset, cloud2 = ((Material)Resources.Load("cloud2")).mainTextureOffset;
		Assert.Equal(new[] { -0.5f, 0, 0.5f, -1 }, new[] { cloud1.x, cloud1.y, cloud2.x, cloud2.y }.Select(f => System.MathF.Round(f, 2)));
	}

	[Fact]
	public void ChildMeshesAreCombinedWithASubmeshAndMaterialEach() {
		Game.Start();
		var stairs = Scene.objects["stairs"];
		var mesh = stairs.GetComponent<MeshFilter>().mesh;
		// One submesh and one shared material per mesh: the stairs' own mesh and its three parts,
		// in child order.
		Assert.Equal(4, mesh.subMeshCount);
		Assert.Equal(new[] { "stairs", "part1", "part2", "part3" }, stairs.GetComponent<MeshRenderer>().sharedMaterials.Select(m => m.name));
		Assert.Equal(9, mesh.vertices.Length);
		// The ninth vertex is expected at the world position (3, 1.5, 1), so child vertices are
		// moved by their transforms.
		Assert.Equal(new Vector3(3, 1.5f, 1).ToString(), mesh.vertices[8].ToString());
		Assert.True(stairs.activeSelf);
		// Combined children are deactivated, while the parent stays active.
		Assert.False(Scene.objects["part1"].activeSelf);
	}
}
