// Stand-in for the Unity engine (UnityEngine): not the engine, a plain host that lets the game's
// scripts run. It keeps a scene of GameObjects, sends their messages, runs coroutines, moves
// Rigidbody2D velocities, reports circle trigger contacts and loads levels through builders that
// the host (example/) registers with Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string objectName;
		public virtual string name { get { return objectName; } set { objectName = value; } }

		public static Object Instantiate(Object original)
		{
			// Only a GameObject can be copied here, and a component throws InvalidCastException,
			// whereas Unity's Instantiate also clones a component.
			Transform at = ((GameObject)original).transform;
			return Instantiate(original, at.position, at.rotation);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject copy = Copy((GameObject)original);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			Engine.Wake(copy);
			return copy;
		}

		/// <summary>
		/// Copies the hierarchy, then points every component field that referred into it at the copy.
		/// </summary>
		static GameObject Copy(GameObject original)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = CopyTree(original, null, map);
			copy.name = original.name + "(Clone)";
			foreach (Component o in map.Values.OfType<Component>().ToList()) {
				for (Type t = o.GetType(); t != typeof(Component); t = t.BaseType) {
					foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) {
						object value = f.GetValue(o);
						Object mapped;
						// Only Object and Object[] fields are remapped, so a List of objects keeps
						// pointing at the original's, unlike Unity.
						if (value is Object && map.TryGetValue((Object)value, out mapped)) {
							f.SetValue(o, mapped);
						} else if (value is Object[]) {
							Array items = (Array)((Array)value).Clone();
							for (int i = 0; i < items.Length; i++) {
								Object item = (Object)items.GetValue(i);
								if (item != null && map.TryGetValue(item, out mapped)) items.SetValue(mapped, i);
							}
							f.SetValue(o, items);
						}
					}
				}
			}
			return copy;
		}

		static GameObject CopyTree(GameObject original, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(original.name);
			copy.tag = original.tag;
			copy.active = original.active;
			map[original] = copy;
			map[original.transform] = copy.transform;
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.localRotation = original.transform.localRotation;
			copy.transform.localScale = original.transform.localScale;
			copy.transform.SetParent(parent);
			foreach (Component c in original.components) {
				if (c is Transform) continue;
				// MemberwiseClone copies private, unserialized fields too, unlike Unity's
				// Instantiate, which copies only serialized ones.
				Component k = (Component)c.MemberwiseClone();
				k.gameObject = copy;
				if (k is MonoBehaviour) ((MonoBehaviour)k).awoken = ((MonoBehaviour)k).started = false;
				copy.components.Add(k);
				map[c] = k;
			}
			foreach (Transform child in original.transform.children) CopyTree(child.gameObject, copy.transform, map);
			return copy;
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool active = true, inScene = true, destroyed;
		public string tag = "Untagged";
		public Transform transform { get; private set; }

		public GameObject(string name = "GameObject")
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.scene.Add(this);
		}

		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }

		public void SetActive(bool value)
		{
			// No OnEnable or OnDisable is sent, unlike Unity.
			active = value;
			if (value && inScene) Engine.Wake(this);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			// Awake is deferred to the next Step or Wake, whereas Unity runs it inside
			// AddComponent on an active object.
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public T GetComponent<T>() where T : Component
		{
			foreach (Component c in components) {
				if (c is T) return (T)c;
			}
			return null;
		}

		public void SendMessage(string methodName, object value = null)
		{
			// A message no component handles is ignored silently, where Unity's default options
			// log a missing receiver.
			foreach (Component c in components.ToArray()) Engine.Send(c, methodName, value);
		}

		public static GameObject Find(string name)
		{
			return Engine.scene.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			// An undefined tag gives an empty array in this stub, unlike Unity, which throws.
			return Engine.scene.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T>() where T : Component
		{
			return gameObject.GetComponent<T>();
		}
	}

	public class MonoBehaviour : Component
	{
		internal bool awoken, started;

		/// <summary>
		/// Runs at once up to the first yield; null resumes next frame, WaitForSeconds after that
		/// much scaled time.
		/// </summary>
		public void StartCoroutine(IEnumerator routine)
		{
			Engine.Routine r = new Engine.Routine { owner = this, body = routine };
			if (r.Advance()) Engine.routines.Add(r);
		}
	}

	public class Transform : Component
	{
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		/// <summary>
		/// Setting the parent keeps the world position and rotation.
		/// </summary>
		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 pos = position;
				Quaternion rot = rotation;
				SetParent(value);
				position = pos;
				rotation = rot;
			}
		}

		internal void SetParent(Transform value)
		{
			if (parentTransform != null) parentTransform.children.Remove(this);
			parentTransform = value;
			if (value != null) value.children.Add(this);
		}

		public Vector3 position {
			// Parent scale is not applied to child positions, unlike Unity.
			get { return parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition; }
			set { localPosition = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position); }
		}

		public Quaternion rotation {
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		public Vector3 eulerAngles {
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value.x, value.y, value.z); }
		}

		public Vector3 right { get { return rotation * Vector3.right; } }

		public void Translate(Vector3 translation)
		{
			position += rotation * translation;
		}

		public Transform FindChild(string name)
		{
			return children.FirstOrDefault(c => c.name == name);
		}
	}

	public class SpriteRenderer : Component
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class Rigidbody2D : Component
	{
		/// <summary>
		/// There is no gravity, so a body moves only by this velocity, unlike a default Unity
		/// dynamic body.
		/// </summary>
		public Vector2 velocity;
	}

	/// <summary>
	/// A circle trigger of the given radius around its object's position.
	/// </summary>
	public class Collider2D : Component
	{
		public float radius;
	}

	public class Animator : Component
	{
		public string state;

		public void Play(string stateName)
		{
			state = stateName;
		}
	}

	public struct Bounds
	{
		public Vector3 size;
	}

	public class Sprite : Object
	{
		public Bounds bounds;

		public Sprite(float width, float height)
		{
			bounds.size = new Vector3(width, height, 0);
		}
	}

	public class TextAsset : Object
	{
		public string text;
	}

	public class SerializeField : Attribute
	{
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float timeScale = 1f;
	}

	public static class Input
	{
		internal static bool down, up;
		/// <summary>Screen position of the touch, set by the host.</summary>
		public static Vector3 mousePosition;

		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && down;
		}

		public static bool GetMouseButtonUp(int button)
		{
			return button == 0 && up;
		}
	}

	/// <summary>
	/// An orthographic camera at the origin over a 480 x 800 screen, orthographicSize world units
	/// from the centre to the top.
	/// </summary>
	public class Camera
	{
		public static Camera main = new Camera();
		public float orthographicSize = 1f, pixelWidth = 480f, pixelHeight = 800f;

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float unitsPerPixel = 2f * orthographicSize / pixelHeight;
			return new Vector3((position.x - pixelWidth / 2) * unitsPerPixel, (position.y - pixelHeight / 2) * unitsPerPixel, position.z);
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}

	public static class Application
	{
		public static string loadedLevelName { get; private set; }

		/// <summary>
		/// Destroys the scene's objects, then builds the named scene with the host's builder.
		/// </summary>
		public static void LoadLevel(string name)
		{
			// The load happens at once, inside the caller's frame, where Unity finishes it in a
			// later frame. An unregistered name still clears the scene.
			Engine.Clear();
			loadedLevelName = name;
			Debug.Log("scene: " + name);
			Action build;
			if (Engine.scenes.TryGetValue(name, out build)) build();
		}

		public static void OpenURL(string url)
		{
			Debug.Log("open url: " + url);
		}
	}

	public static class Resources
	{
		/// <summary>
		/// A prefab the host registered under path, else Resources/path.json beside the program.
		/// </summary>
		public static Object Load(string path)
		{
			Object prefab;
			if (Engine.resources.TryGetValue(path, out prefab)) return prefab;
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
			return File.Exists(file) ? new TextAsset { text = File.ReadAllText(file) } : null;
		}
	}

	/// <summary>
	/// The host's side of the stand-in: scene builders, prefabs, touches and the frame loop.
	/// </summary>
	public static class Engine
	{
		internal static List<GameObject> scene = new List<GameObject>();
		internal static List<Routine> routines = new List<Routine>();
		internal static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static Dictionary<string, Object> resources = new Dictionary<string, Object>();
		static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static int frame;

		internal class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator body;
			float wakeAt;
			int startFrame;

			public bool Ready { get { return startFrame < frame && Time.time >= wakeAt; } }

			public bool Advance()
			{
				if (!body.MoveNext()) return false;
				WaitForSeconds wait = body.Current as WaitForSeconds;
				wakeAt = wait == null ? 0 : Time.time + wait.seconds;
				startFrame = frame;
				return true;
			}
		}

		public static void AddScene(string name, Action build)
		{
			scenes[name] = build;
		}

		/// <summary>
		/// Takes a host-built object out of the scene as an asset; path also serves it to Resources.Load.
		/// </summary>
		public static GameObject Prefab(GameObject root, string path = null)
		{
			foreach (Transform child in root.transform.children) Prefab(child.gameObject);
			root.inScene = false;
			scene.Remove(root);
			if (path != null) resources[path] = root;
			return root;
		}

		public static void Press(Vector3 screenPosition)
		{
			Input.mousePosition = screenPosition;
			Input.down = true;
		}

		public static void Release()
		{
			Input.up = true;
		}

		/// <summary>
		/// Empties the scene and starts the clock again.
		/// </summary>
		public static void Reset()
		{
			Clear();
			Time.time = 0;
			Time.timeScale = 1f;
		}

		internal static void Clear()
		{
			foreach (GameObject g in scene) g.destroyed = true;
			scene.Clear();
			routines.Clear();
			touching.Clear();
		}

		/// <summary>
		/// One frame: Awake, Start, Update, coroutines, then velocities and trigger contacts.
		/// </summary>
		public static void Step(float dt)
		{
			frame++;
			Time.deltaTime = dt * Time.timeScale;
			Time.time += Time.deltaTime;
			foreach (MonoBehaviour b in Live()) {
				if (!b.awoken && Alive(b)) Wake(b);
			}
			foreach (MonoBehaviour b in Live()) {
				if (!b.started && Alive(b)) {
					b.started = true;
					Send(b, "Start");
				}
			}
			foreach (MonoBehaviour b in Live()) {
				if (b.started && Alive(b)) Send(b, "Update");
			}
			foreach (Routine r in routines.ToArray()) {
				if (!Alive(r.owner)) routines.Remove(r);
				else if (r.Ready && !r.Advance()) routines.Remove(r);
			}
			Input.down = Input.up = false;
			// Physics runs once per Step, after Update and coroutines, rather than in Unity's
			// fixed steps.
			Physics();
		}

		public static void Run(float seconds, float dt)
		{
			for (float t = 0; t < seconds; t += dt) Step(dt);
		}

		static List<MonoBehaviour> Live()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject g in scene) {
				if (g.activeInHierarchy) list.AddRange(g.components.OfType<MonoBehaviour>());
			}
			return list;
		}

		static bool Alive(Component c)
		{
			return !c.gameObject.destroyed && c.gameObject.activeInHierarchy && c.gameObject.components.Contains(c);
		}

		internal static void Wake(GameObject g)
		{
			if (!g.activeInHierarchy || !g.inScene) return;
			foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList()) {
				if (!b.awoken) Wake(b);
			}
			foreach (Transform child in g.transform.children.ToList()) Wake(child.gameObject);
		}

		static void Wake(MonoBehaviour b)
		{
			b.awoken = true;
			Send(b, "Awake");
		}

		/// <summary>
		/// Calls the most derived declaration of the named method, whatever its access.
		/// </summary>
		internal static void Send(Component c, string message, object value = null)
		{
			MethodInfo m;
			if (!methods.TryGetValue((c.GetType(), message), out m)) {
				for (Type t = c.GetType(); m == null && t != null; t = t.BaseType) {
					m = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).FirstOrDefault(x => x.Name == message);
				}
				methods[(c.GetType(), message)] = m;
			}
			if (m != null) m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { value }, null);
		}

		static void Physics()
		{
			List<Collider2D> colliders = new List<Collider2D>();
			foreach (GameObject g in scene) {
				if (!g.activeInHierarchy) continue;
				Rigidbody2D body = g.GetComponent<Rigidbody2D>();
				if (body != null) g.transform.position += (Vector3)body.velocity * Time.deltaTime;
				Collider2D c = g.GetComponent<Collider2D>();
				if (c != null) colliders.Add(c);
			}
			// Sorted by the bottom of each circle, so each one is only paired with those that start below its top.
			Vector3[] at = colliders.Select(c => c.transform.position).ToArray();
			int[] order = Enumerable.Range(0, colliders.Count).OrderBy(i => at[i].y - colliders[i].radius).ToArray();
			HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < order.Length; i++) {
				Collider2D a = colliders[order[i]];
				Vector3 pa = at[order[i]];
				for (int j = i + 1; j < order.Length && at[order[j]].y - colliders[order[j]].radius <= pa.y + a.radius; j++) {
					Collider2D b = colliders[order[j]];
					float reach = a.radius + b.radius;
					if ((at[order[j]] - pa).sqrMagnitude <= reach * reach) now.Add((a, b));
				}
			}
			foreach ((Collider2D a, Collider2D b) in now) {
				if (touching.Contains((a, b)) || touching.Contains((b, a))) continue;
				// Triggers need no Rigidbody2D here, unlike Unity, and no Stay or Exit message is
				// sent.
				if (Alive(a) && Alive(b)) a.gameObject.SendMessage("OnTriggerEnter2D", b);
				if (Alive(a) && Alive(b)) b.gameObject.SendMessage("OnTriggerEnter2D", a);
			}
			// A contact with an object that is now inactive ends, so it starts again when that object comes back.
			touching = new HashSet<(Collider2D, Collider2D)>(now.Where(pair => Alive(pair.Item1) && Alive(pair.Item2)));
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text;
	}

	public class Button : Component
	{
	}
}
