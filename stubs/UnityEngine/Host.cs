// The engine's part of the Unity stand-in: the frame step, coroutines and box physics that Unity
// runs, and what the host (example/, tests/) drives: steps, input, the device size, a new scene.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public static class Host {
		class Routine {
			public MonoBehaviour owner;
			public IEnumerator body;
			public float wake;
		}

		const float Gravity = 9.81f, Touching = 0.01f;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Routine> routines = new List<Routine>();
		static HashSet<(int, int)> contacts = new HashSet<(int, int)>();

		public static readonly List<Vector2> touches = new List<Vector2>();
		public static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();

		public static void SetDevice(int width, int height) => Screen.SetResolution(width, height, true);

		public static void Run(float seconds) {
			for (float t = 0; t < seconds - 0.001f; t += Time.deltaTime)
				Step();
		}

		// One fixed step: Awake and OnEnable for what was added since the last one, Start, FixedUpdate,
		// physics, Update, coroutines.
		public static void Step() {
			var behaviours = Live();
			foreach (var b in behaviours.Where(b => !b.awake))
				Enable(b);
			Time.time += Time.deltaTime;
			foreach (var b in behaviours.Where(b => b.gameObject.Live && !b.started)) {
				b.started = true;
				Send(b, "Start");
			}
			SendAll("FixedUpdate");
			Physics();
			SendAll("Update");
			foreach (var r in routines.ToArray()) {
				if (!r.owner.gameObject.Live)
					routines.Remove(r);
				else if (Time.time >= r.wake - 0.0001f) {
					routines.Remove(r);
					Resume(r);
				}
			}
		}

		// A new scene: everything but what DontDestroyOnLoad kept is destroyed, and time starts over.
		public static void Clear() {
			foreach (var o in objects.Where(o => o.transform.parent == null && !o.kept).ToArray())
				Destroy(o);
			routines.Clear();
			contacts.Clear();
			touches.Clear();
			keys.Clear();
			Time.time = 0;
		}

		internal static void Destroy(GameObject o) {
			o.destroyed = true;
			objects.Remove(o);
			foreach (var child in o.transform.children)
				Destroy(child.gameObject);
		}

		internal static void Enable(GameObject o) {
			foreach (var b in o.GetComponentsInChildren<MonoBehaviour>().Where(b => b.gameObject.Live))
				Enable(b);
		}

		static void Enable(MonoBehaviour b) {
			if (!b.awake) {
				b.awake = true;
				Send(b, "Awake");
			}
			Send(b, "OnEnable");
		}

		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body) => Resume(new Routine { owner = owner, body = body });

		// WaitForSeconds waits game time; any other yield waits one step.
		static void Resume(Routine r) {
			if (!r.body.MoveNext())
				return;
			r.wake = Time.time + (r.body.Current is WaitForSeconds w ? w.seconds : 0.001f);
			routines.Add(r);
		}

		static List<MonoBehaviour> Live() =>
			objects.Where(o => o.Live).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

		static void SendAll(string message) {
			foreach (var b in Live().Where(b => b.started && b.gameObject.Live))
				Send(b, message);
		}

		static void Send(Component c, string message, params object[] args) =>
			c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				?.Invoke(c, BindingFlags.DoNotWrapExceptions, null, args.Length == 0 ? null : args, null);

		// Dynamic bodies fall, rest on top of the boxes they land on, and get OnCollisionEnter on both
		// objects once when they start touching another box.
		static void Physics() {
			var boxes = objects.Where(o => o.Live && o.GetComponent<BoxCollider>() != null).ToList();
			var now = new HashSet<(int, int)>();
			foreach (var a in boxes) {
				var body = a.GetComponent<Rigidbody>();
				if (body == null || !a.Live)
					continue;
				if (body.isKinematic) {
					body.velocity = Vector3.zero;
					continue;
				}
				body.velocity.y -= Gravity * Time.deltaTime;
				a.transform.position += body.velocity * Time.deltaTime;
				foreach (var b in boxes.Where(b => b != a && b.Live)) {
					Vector3 ca = a.transform.position, cb = b.transform.position;
					Vector3 room = Half(a) + Half(b) - new Vector3(System.Math.Abs(ca.x - cb.x), System.Math.Abs(ca.y - cb.y), System.Math.Abs(ca.z - cb.z));
					if (room.x < -Touching || room.y < -Touching || room.z < -Touching)
						continue;
					if (ca.y > cb.y && room.x > Touching && room.z > Touching && room.y > 0 && body.velocity.y <= 0) {
						a.transform.position += new Vector3(0, room.y, 0);
						var under = b.GetComponent<Rigidbody>();
						body.velocity = under != null && !under.isKinematic ? under.velocity : Vector3.zero;
					}
					var key = a.GetHashCode() < b.GetHashCode() ? (a.GetHashCode(), b.GetHashCode()) : (b.GetHashCode(), a.GetHashCode());
					if (now.Add(key) && !contacts.Contains(key))
						foreach (var (self, other) in new[] { (a, b), (b, a) })
							foreach (var c in self.components.OfType<MonoBehaviour>().ToArray())
								if (self.Live)
									Send(c, "OnCollisionEnter", new Collision { gameObject = other });
				}
			}
			contacts = now;
		}

		static Vector3 Half(GameObject o) {
			var s = o.transform.lossyScale;
			return Vector3.Scale(o.GetComponent<BoxCollider>().size, new Vector3(System.Math.Abs(s.x), System.Math.Abs(s.y), System.Math.Abs(s.z))) * 0.5f;
		}
	}
}
