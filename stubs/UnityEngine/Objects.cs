// Stand-in for Unity's scene objects (UnityEngine, which can't be had here): objects, components,
// behaviours and transforms, with the members the game's scripts call.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Object {
		public string name;
		internal virtual bool Alive => true;

		public static implicit operator bool(Object o) => o != null && o.Alive;

		/// <summary>
		/// This casts to GameObject, so a component can't be passed, unlike Unity, which destroys
		/// just that component. The object also goes at once, where Unity waits for the frame's
		/// end.
		/// </summary>
		public static void Destroy(Object o) => Host.Destroy((GameObject)o);

		public static void DontDestroyOnLoad(Object o) => ((GameObject)o).kept = true;

		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) {
			var copy = original.Copy(null);
			copy.name = original.name + "(Clone)";
			copy.transform.SetPositionAndRotation(position, rotation);
			if (copy.Live)
				Host.Enable(copy);
			return copy;
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public Transform transform;
		internal bool active = true, destroyed, kept;
		internal readonly List<Component> components = new List<Component>();

		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			Host.objects.Add(this);
		}

		internal override bool Alive => !destroyed;
		internal bool Live => active && !destroyed && (transform.parent == null || transform.parent.gameObject.Live);
		public bool activeSelf => active;

		public void SetActive(bool value) {
			bool was = Live;
			active = value;
			if (!was && Live)
				Host.Enable(this);
		}

		/// <summary>
		/// The new behaviour gets Awake and OnEnable only at the next Host.Step; Unity calls them
		/// inside AddComponent when the object is active.
		/// </summary>
		public T AddComponent<T>() where T : Component, new() {
			var c = new T { gameObject = this };
			components.Add(c);
			return c;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		public T[] GetComponentsInChildren<T>() =>
			components.OfType<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();

		public static GameObject Find(string name) => Host.objects.FirstOrDefault(o => o.Live && o.name == name);
		public static GameObject FindWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
		public static GameObject FindGameObjectWithTag(string tag) => FindWithTag(tag);
		/// <summary>
		/// A tag that is not defined gives an empty array here, unlike Unity, which throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) => Host.objects.Where(o => o.Live && o.tag == tag).ToArray();

		internal GameObject Copy(Transform parent) {
			var copy = new GameObject(name) { tag = tag, active = active };
			copy.components.Clear();
			copy.components.AddRange(components.Select(c => c.Copy(copy)));
			copy.transform = (Transform)copy.components[0];
			copy.transform.parent = parent;
			foreach (var child in transform.children)
				child.gameObject.Copy(copy.transform);
			return copy;
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		internal override bool Alive => gameObject.Alive;

		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();

		internal virtual Component Copy(GameObject to) {
			var c = (Component)MemberwiseClone();
			c.gameObject = to;
			return c;
		}
	}

	public class MonoBehaviour : Component {
		internal bool awake, started;

		public void StartCoroutine(IEnumerator routine) => Host.StartCoroutine(this, routine);

		internal override Component Copy(GameObject to) {
			var c = (MonoBehaviour)base.Copy(to);
			c.awake = c.started = false;
			return c;
		}
	}

	public class Transform : Component {
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();

		// Unlike Unity's, setting the parent keeps the local values.
		public Transform parent {
			get => parentTransform;
			set {
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
			}
		}

		public Vector3 position {
			get => parent == null ? localPosition : parent.localToWorldMatrix.MultiplyPoint3x4(localPosition);
			set => localPosition = parent == null ? value : parent.worldToLocalMatrix.MultiplyPoint3x4(value);
		}

		public Quaternion rotation {
			get => parent == null ? localRotation : parent.rotation * localRotation;
			set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
		}

		internal Vector3 lossyScale => parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale);

		public Matrix4x4 localToWorldMatrix {
			get {
				var local = Matrix4x4.TRS(localPosition, localRotation, localScale);
				return parent == null ? local : parent.localToWorldMatrix * local;
			}
		}

		public Matrix4x4 worldToLocalMatrix {
			get {
				var inverse = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(1 / localScale.x, 1 / localScale.y, 1 / localScale.z))
					* Matrix4x4.TRS(Quaternion.Inverse(localRotation) * (localPosition * -1), Quaternion.Inverse(localRotation), Vector3.one);
				return parent == null ? inverse : inverse * parent.worldToLocalMatrix;
			}
		}

		/// <summary>
		/// This matches direct children by name only; Unity's also follows paths such as a/b.
		/// </summary>
		public Transform Find(string name) => children.FirstOrDefault(c => c.gameObject.name == name);
		public void Rotate(Vector3 euler) => localRotation = localRotation * Quaternion.Euler(euler.x, euler.y, euler.z);
		public void LookAt(Vector3 point) => rotation = Quaternion.LookRotation(point - position);

		public void SetPositionAndRotation(Vector3 position, Quaternion rotation) {
			this.position = position;
			this.rotation = rotation;
		}

		internal override Component Copy(GameObject to) {
			var t = (Transform)base.Copy(to);
			t.parentTransform = null;
			t.children = new List<Transform>();
			return t;
		}
	}
}
