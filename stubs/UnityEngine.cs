// Stand-in for the Unity engine (not rebuilt): the types and members the scripts call, and a small
// host (Engine) that runs their Awake/Start/Update/OnGUI/Invoke and clicks the way the player does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using StbImageSharp;
using StbImageWriteSharp;

namespace UnityEngine {
public class Object {
	public string name;
	/// <summary>
	/// Only GameObjects can be cloned here, unlike Unity, which also instantiates single components
	/// and other assets.
	/// </summary>
	public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
		var map = new Dictionary<object, object>();
		GameObject c = Engine.Clone((GameObject)original, map);
		foreach (Component k in map.Values.OfType<Component>())
			foreach (FieldInfo f in k.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				if (f.GetValue(k) != null && map.TryGetValue(f.GetValue(k), out object to)) f.SetValue(k, to);
		c.transform.position = position;
		return c;
	}
	/// <summary>
	/// Destroy acts at once and accepts only GameObjects, unlike Unity, which delays destruction to
	/// the end of the frame and can also destroy single components.
	/// </summary>
	public static void Destroy(Object o) {
		var g = (GameObject)o;
		g.transform.parent = null;
		Engine.Drop(g);
	}
}
public class GameObject : Object {
	internal List<Component> comps = new List<Component>();
	public bool activeSelf = true;
	public Transform transform;
	public GameObject(string name = "GameObject") { this.name = name; transform = AddComponent<Transform>(); Engine.all.Add(this); }
	internal bool live { get { return Engine.all.Contains(this) && activeSelf && (transform.parent == null || transform.parent.gameObject.live); } }
	/// <summary>
	/// Only the flag is set here, and no OnEnable or OnDisable is called, unlike Unity.
	/// </summary>
	public void SetActive(bool value) { activeSelf = value; }
	public T GetComponent<T>() where T : class { return comps.OfType<T>().FirstOrDefault(); }
	public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
	internal Component AddComponent(Type t) {
		var c = (Component)Activator.CreateInstance(t);
		c.gameObject = this; comps.Add(c); Engine.Call(c, "Awake");
		return c;
	}
}
public class Component : Object {
	public GameObject gameObject;
	public Transform transform { get { return gameObject.transform; } }
	public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
	internal Component Copy() { return (Component)MemberwiseClone(); }
}
public class Transform : Component, IEnumerable {
	internal List<Transform> children = new List<Transform>();
	Transform up;
	public Vector3 position;
	public Vector3 localScale = new Vector3(1, 1, 1);
	public Transform parent { get { return up; } set { if (up != null) up.children.Remove(this); up = value; if (up != null) up.children.Add(this); } }
	public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
}
public class Behaviour : Component { public bool enabled = true; internal bool started; }
public class MonoBehaviour : Behaviour {
	public void Invoke(string methodName, float time) { Engine.invokes.Add(Tuple.Create(this, methodName, Time.time + time)); }
	public static void print(object message) { Debug.Log(message); }
}
public class Animator : Behaviour { public string trigger; public void SetTrigger(string name) { trigger = name; } }
public class TextMesh : Component { public string text; }
public class SpriteRenderer : Component { public Sprite sprite; public Color color; }
public class BoxCollider2D : Component { public Vector2 size = new Vector2(1, 1); }
public class Sprite : Object {
	public Texture2D texture;
	/// <summary>
	/// The rect and pivot are ignored here, unlike Unity, which cuts the sprite from that rect of
	/// the texture.
	/// </summary>
	public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture }; }
}
public class Texture2D : Object {
	public int width, height;
	byte[] rgba;
	public Texture2D(int width, int height) { this.width = width; this.height = height; rgba = new byte[width * height * 4]; }
	public bool LoadImage(byte[] data) {
		ImageResult r = ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
		width = r.Width; height = r.Height; rgba = r.Data;
		return true;
	}
	public byte[] EncodeToPNG() {
		var png = new MemoryStream();
		new ImageWriter().WritePng(rgba, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, png);
		return png.ToArray();
	}
}
public class Camera : Behaviour {
	static Camera cam;
	public static Camera main { get { return cam ?? (cam = new GameObject("Main Camera").AddComponent<Camera>()); } }
	/// <summary>
	/// The screen position comes back unchanged here, unlike Unity, which applies the camera's
	/// projection.
	/// </summary>
	public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
}
public struct RaycastHit2D { public BoxCollider2D collider; }
public static class Physics2D {
	/// <summary>
	/// The direction is ignored here: the hit is the first live box, in creation order, that
	/// contains the origin.
	/// </summary>
	public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) {
		return new RaycastHit2D { collider = Engine.all.Where(g => g.live).Select(g => g.GetComponent<BoxCollider2D>()).FirstOrDefault(b => b != null
			&& Math.Abs(origin.x - b.transform.position.x) <= b.size.x / 2 && Math.Abs(origin.y - b.transform.position.y) <= b.size.y / 2) };
	}
}
public static class Input {
	public static Vector3 mousePosition;
	internal static bool down;
	/// <summary>
	/// Only button 0 can report a press here, unlike Unity, which also reports buttons 1 and 2.
	/// </summary>
	public static bool GetMouseButtonDown(int button) { return down && button == 0; }
}
public static class Time { public static float time, deltaTime = 0.02f; }
public static class Application {
	public static string bundleIdentifier = "com.studio.minifootball", loadedLevel, openedURL;
	public static bool quit;
	public static void Quit() { quit = true; }
	public static void LoadLevel(string name) { loadedLevel = name; }
	public static void OpenURL(string url) { openedURL = url; }
}
public static class PlayerPrefs {
	/// <summary>
	/// Prefs are kept in memory only, unlike Unity, which saves them between runs.
	/// </summary>
	static Dictionary<string, object> prefs = new Dictionary<string, object>();
	public static int GetInt(string key) { return prefs.TryGetValue(key, out object v) ? (int)v : 0; }
	public static string GetString(string key) { return prefs.TryGetValue(key, out object v) ? (string)v : ""; }
	public static void SetInt(string key, int value) { prefs[key] = value; }
	public static void SetString(string key, string value) { prefs[key] = value; }
}
/// <summary>
/// An unknown path throws here, unlike Unity, which returns null.
/// </summary>
public static class Resources { public static Object Load(string path) { return Engine.prefabs[path]; } }
public static class Debug { public static void Log(object message) { Console.WriteLine(message); } }
public static class GUI {
	internal static string pressed;
	/// <summary>
	/// The rect is ignored here: a button counts as pressed when its label matches the label given
	/// to Engine.Press.
	/// </summary>
	public static bool Button(Rect position, string text) { return text == pressed; }
}
public struct Rect { public Rect(float x, float y, float width, float height) { } }
public struct Vector2 {
	public float x, y;
	public Vector2(float x, float y) { this.x = x; this.y = y; }
	public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
	public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
}
public struct Vector3 {
	public float x, y, z;
	public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
	public static Vector3 zero { get { return new Vector3(); } }
	public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
}
public struct Quaternion { public static Quaternion identity { get { return new Quaternion(); } } }
public struct Color32 { public byte r, g, b, a; public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; } }
public struct Color {
	public float r, g, b, a;
	public static implicit operator Color(Color32 c) { return new Color { r = c.r / 255f, g = c.g / 255f, b = c.b / 255f, a = c.a / 255f }; }
}

/// <summary>The host's part: frames, clicks, GUI presses, prefabs, and the editor's wiring of fields.</summary>
public static class Engine {
	public static List<GameObject> all = new List<GameObject>();
	internal static Dictionary<string, Object> prefabs = new Dictionary<string, Object>();
	internal static List<Tuple<MonoBehaviour, string, float>> invokes = new List<Tuple<MonoBehaviour, string, float>>();
	static int spot;
	static readonly Type[] wired = { typeof(GameObject), typeof(TextMesh), typeof(Animator), typeof(SpriteRenderer), typeof(Transform) };

	internal static void Call(object o, string method) {
		MethodInfo m = o.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		if (m != null) m.Invoke(o, null);
	}
	/// <summary>One frame: Start once, then Update and OnGUI of each enabled behaviour on a live object, then due Invokes.</summary>
	public static void Frame() {
		foreach (GameObject g in all.ToArray())
			foreach (Behaviour b in g.comps.OfType<Behaviour>().ToArray()) {
				if (!b.enabled || !g.live) continue;
				if (!b.started) { b.started = true; Call(b, "Start"); }
				if (b.enabled && g.live) { Call(b, "Update"); Call(b, "OnGUI"); }
			}
		foreach (var i in invokes.ToArray())
			if (i.Item3 <= Time.time) { invokes.Remove(i); Call(i.Item1, i.Item2); }
		Time.time += Time.deltaTime;
		Input.down = false; GUI.pressed = null;
	}
	public static void Run(float seconds) { for (float end = Time.time + seconds; Time.time < end;) Frame(); }
	/// <summary>The mouse goes down on the object's spot for one frame.</summary>
	public static void Click(GameObject target) { Input.mousePosition = target.transform.position; Input.down = true; Frame(); }
	/// <summary>The GUI button with this label is pressed for one frame.</summary>
	public static void Press(string label) { GUI.pressed = label; Frame(); }
	/// <summary>Takes the object out of the scene as a prefab, by name for Resources.Load when a name is given.</summary>
	public static GameObject Prefab(GameObject g, string name = null) {
		all.Remove(g);
		foreach (Transform t in g.transform) Prefab(t.gameObject);
		if (name != null) prefabs[name] = g;
		return g;
	}
	/// <summary>As the editor would: each unset public field of a wired type gets a child object of its own at its own spot.</summary>
	public static T Wire<T>(T c) where T : Component {
		foreach (FieldInfo f in c.GetType().GetFields())
			if (f.GetValue(c) == null && wired.Contains(f.FieldType)) {
				var g = new GameObject(f.Name);
				g.transform.parent = c.transform;
				g.transform.position = new Vector3(spot += 10, 0, 0);
				g.AddComponent<BoxCollider2D>(); g.AddComponent<Animator>(); g.AddComponent<SpriteRenderer>(); g.AddComponent<TextMesh>();
				f.SetValue(c, f.FieldType == typeof(GameObject) ? g : (object)g.comps.First(f.FieldType.IsInstanceOfType));
			}
		return c;
	}
	/// <summary>For tests: every static of the game and the stand-ins back to its first value, as a new run would start.</summary>
	public static void Reset() {
		foreach (Type t in typeof(Engine).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters)) {
			foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, null);
			if (t.TypeInitializer == null) continue;
			var rerun = new DynamicMethod("reset", null, null, t.Module, true);
			ILGenerator il = rerun.GetILGenerator();
			il.Emit(OpCodes.Call, t.TypeInitializer); il.Emit(OpCodes.Ret);
			rerun.Invoke(null, null);
		}
	}
	internal static GameObject Clone(GameObject o, Dictionary<object, object> map) {
		var c = new GameObject(o.name) { activeSelf = o.activeSelf };
		map[o] = c; map[o.transform] = c.transform;
		c.transform.position = o.transform.position; c.transform.localScale = o.transform.localScale;
		foreach (Component k in o.comps.Where(k => !(k is Transform))) {
			Component n = k.Copy();
			n.gameObject = c; c.comps.Add(n); map[k] = n;
			if (n is Behaviour b) b.started = false;
		}
		foreach (Transform t in o.transform) Clone(t.gameObject, map).transform.parent = c.transform;
		return c;
	}
	internal static void Drop(GameObject g) {
		all.Remove(g);
		foreach (Component k in g.comps.ToArray()) Call(k, "OnDestroy");
		foreach (Transform t in g.transform) Drop(t.gameObject);
	}
}
}

namespace UnityEngine.UI {
public class InputField : Component { public string text = ""; }
}
