// Stand-in for Unity's engine services and components (UnityEngine, which can't be had here): the
// members the game's scripts call. PlayerPrefs live in a file beside the program; Resources are
// read from its Resources folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {
	public static class Time {
		public static float time { get; internal set; }
		/// <summary>
		/// This is fixed at 0.02 s per frame here; Unity's deltaTime is the measured length of the
		/// last frame.
		/// </summary>
		public static float deltaTime => 0.02f;
	}

	public enum KeyCode { LeftArrow, RightArrow }

	public struct Touch {
		public Vector2 position;
	}

	public static class Input {
		public static int touchCount => Host.touches.Count;
		public static Touch GetTouch(int index) => new Touch { position = Host.touches[index] };
		public static bool GetKey(KeyCode key) => Host.keys.Contains(key);
	}

	public static class Screen {
		public static int width { get; private set; }
		public static int height { get; private set; }

		public static void SetResolution(int width, int height, bool fullscreen) {
			Screen.width = width;
			Screen.height = height;
		}
	}

	public static class Application {
		public static int targetFrameRate;
	}

	public static class PlayerPrefs {
		static readonly string file = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
		static Dictionary<string, string> prefs;

		static Dictionary<string, string> Prefs => prefs ??= File.Exists(file)
			? File.ReadAllLines(file).Select(l => l.Split('\t', 2)).ToDictionary(p => p[0], p => p[1])
			: new Dictionary<string, string>();

		public static int GetInt(string key) => int.TryParse(GetString(key), out int value) ? value : 0;
		public static string GetString(string key) => Prefs.TryGetValue(key, out var value) ? value : "";
		public static void SetInt(string key, int value) => SetString(key, value.ToString());

		/// <summary>
		/// Each set rewrites the whole file at once; Unity keeps changes in memory until
		/// PlayerPrefs.Save or quit.
		/// </summary>
		public static void SetString(string key, string value) {
			Prefs[key] = value;
			Save();
		}

		public static void DeleteAll() {
			Prefs.Clear();
			Save();
		}

		static void Save() => File.WriteAllLines(file, Prefs.Select(p => p.Key + "\t" + p.Value));
	}

	public static class Resources {
		static readonly string root = Path.Combine(AppContext.BaseDirectory, "Resources");
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		public static Object Load(string name) => Directory.GetFiles(root, name + ".*").Select(Asset).FirstOrDefault();

		public static T[] LoadAll<T>(string folder) where T : Object =>
			Directory.GetFiles(Path.Combine(root, folder)).OrderBy(f => f, StringComparer.Ordinal).Select(Asset).OfType<T>().ToArray();

		// .mat files are materials, anything else a texture; each file gives the same instance each time.
		static Object Asset(string file) {
			if (!loaded.TryGetValue(file, out var asset)) {
				loaded[file] = asset = Path.GetExtension(file) == ".mat" ? new Material() : new Texture2D();
				asset.name = Path.GetFileNameWithoutExtension(file);
			}
			return asset;
		}
	}

	public class Texture2D : Object { }

	public class Material : Object {
		public Texture2D mainTexture;
		public Vector2 mainTextureOffset;
	}

	public class Mesh : Object {
		public Vector3[] vertices = new Vector3[0];
		public int subMeshCount = 1;

		public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes) {
			vertices = combine.SelectMany(c => c.mesh.vertices.Select(c.transform.MultiplyPoint3x4)).ToArray();
			subMeshCount = mergeSubMeshes ? 1 : combine.Length;
		}
	}

	public struct CombineInstance {
		public Mesh mesh;
		public Matrix4x4 transform;
	}

	public class MeshFilter : Component {
		public Mesh mesh;
		public Mesh sharedMesh { get => mesh; set => mesh = value; }
	}

	public class MeshRenderer : Component {
		public Material[] sharedMaterials = new Material[1];
		public Material sharedMaterial { get => sharedMaterials[0]; set => sharedMaterials = new[] { value }; }
	}

	public class AudioSource : Component {
		/// <summary>
		/// This prints the object's name instead of playing any audio.
		/// </summary>
		public void Play() => Console.WriteLine("sound: " + gameObject.name);
	}

	public class BoxCollider : Component {
		public Vector3 size = Vector3.one;
	}

	public class Rigidbody : Component {
		public bool isKinematic;
		internal Vector3 velocity;
	}

	public class Collision {
		public GameObject gameObject;
	}

	public class WaitForSeconds {
		internal readonly float seconds;
		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}
}
