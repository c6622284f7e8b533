// Stand-in for the Unity engine: the player loop. It keeps every live object, sends the
// MonoBehaviour messages (Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy,
// OnApplicationPause/Focus/Quit), runs coroutines and destroys objects at the end of a frame.
// The player program and the tests step frames through it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_seconds;
		public WaitForSeconds(float seconds) { m_seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_owner;
		internal string m_name;
		internal IEnumerator m_root;
		internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
		internal object m_wait;
		internal float m_waitUntil;
		internal int m_frame;
		internal bool m_done;

		internal void Stop()
		{
			m_done = true;
			if (m_owner != null) m_owner.m_coroutines.Remove(this);
		}
	}
}

namespace UnityEngine.StandIn
{
	public static class PlayerLoop
	{
		static readonly List<GameObject> s_gameObjects = new List<GameObject>();
		static readonly List<Component> s_components = new List<Component>();
		static readonly List<KeyValuePair<Object, float>> s_pendingDestroy = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, MethodInfo> s_methods = new Dictionary<string, MethodInfo>();

		public static bool quitRequested { get; internal set; }

		internal static void Register(GameObject go) { s_gameObjects.Add(go); }
		internal static IEnumerable<GameObject> GameObjects() { return s_gameObjects.ToArray(); }

		/// Every live object, roots first, each followed by its children.
		public static IEnumerable<GameObject> Hierarchy()
		{
			List<GameObject> l = new List<GameObject>();
			foreach (GameObject go in s_gameObjects.ToArray()) if (!go.m_destroyed && go.transform.parent == null) Walk(go.transform, l);
			return l;
		}
		static void Walk(Transform t, List<GameObject> l) { l.Add(t.gameObject); foreach (Transform c in t.m_children.ToArray()) Walk(c, l); }

		/// Live components of a type, in creation order.
		public static List<T> Components<T>() where T : Component
		{
			List<T> l = new List<T>();
			foreach (Component c in s_components) if (!c.m_destroyed && c is T) l.Add((T)c);
			return l;
		}

		// ---- messages -----------------------------------------------------------------------

		static MethodInfo Find(Type type, string name, int args)
		{
			string key = type.FullName + "::" + name + "/" + args;
			MethodInfo m;
			if (s_methods.TryGetValue(key, out m)) return m;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (mi.Name == name && mi.GetParameters().Length == args) { m = mi; break; }
				if (m != null) break;
			}
			s_methods[key] = m;
			return m;
		}

		internal static object Send(Component c, string message, params object[] args)
		{
			MethodInfo m = Find(c.GetType(), message, args.Length);
			if (m == null) return null;
			try { return m.Invoke(m.IsStatic ? null : c, args); }
			catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException ?? ex); }
			return null;
		}

		/// Sends a message with one bool (OnApplicationPause/Focus) or none (OnApplicationQuit) to every active behaviour.
		public static void Broadcast(string message, params object[] args)
		{
			foreach (MonoBehaviour b in Components<MonoBehaviour>()) if (b.isActiveAndEnabled) Send(b, message, args);
		}

		internal static void Added(Component c)
		{
			s_components.Add(c);
			if (c.gameObject.activeInHierarchy) BecameActive(c);
		}

		static void BecameActive(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null || b.m_destroyed) return;
			if (!b.m_awoken) { b.m_awoken = true; Send(b, "Awake"); }
			if (b.enabled && !b.m_onEnabled && !b.m_destroyed && b.gameObject.activeInHierarchy) { b.m_onEnabled = true; Send(b, "OnEnable"); }
		}

		static void BecameInactive(Component c, bool stopCoroutines)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null) return;
			if (stopCoroutines) b.StopAllCoroutines();
			if (b.m_onEnabled) { b.m_onEnabled = false; Send(b, "OnDisable"); }
		}

		internal static void EnabledChanged(Behaviour c)
		{
			if (!c.gameObject.activeInHierarchy) return;
			if (c.enabled) BecameActive(c); else BecameInactive(c, false);
		}

		internal static void ActiveChanged(GameObject go, bool was)
		{
			if (go.activeInHierarchy == was) return;
			List<Component> l = new List<Component>();
			go.transform.Collect(l);
			foreach (Component c in l)
			{
				if (c.gameObject.activeInHierarchy) BecameActive(c);
				else BecameInactive(c, true);
			}
		}

		// ---- coroutines ---------------------------------------------------------------------

		internal static IEnumerator InvokeCoroutineMethod(MonoBehaviour b, string name, object value)
		{
			MethodInfo m = null;
			for (Type t = b.GetType(); t != null && m == null; t = t.BaseType)
				foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (mi.Name == name && mi.GetParameters().Length <= 1 && typeof(IEnumerator).IsAssignableFrom(mi.ReturnType)) { m = mi; break; }
			if (m == null)
			{
				Debug.LogError("Coroutine '" + name + "' couldn't be started!");
				return null;
			}
			object[] args = m.GetParameters().Length == 1 ? new object[] { value } : new object[0];
			try { return (IEnumerator)m.Invoke(b, args); }
			catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException ?? ex); return null; }
		}

		internal static Coroutine StartCoroutine(MonoBehaviour b, IEnumerator routine, string name)
		{
			if (routine == null) return null;
			if (!b.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + b.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { m_owner = b, m_name = name, m_root = routine, m_frame = Time.frameCount };
			co.m_stack.Push(routine);
			b.m_coroutines.Add(co);
			Advance(co);
			return co;
		}

		/// Runs a coroutine up to its next yield and records what it waits for.
		static void Advance(Coroutine co)
		{
			while (!co.m_done)
			{
				IEnumerator top = co.m_stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception ex) { Debug.LogException(ex); co.Stop(); return; }
				if (co.m_done) return;
				if (!more)
				{
					co.m_stack.Pop();
					if (co.m_stack.Count == 0) { co.Stop(); return; }
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator) { co.m_stack.Push((IEnumerator)y); continue; }
				co.m_wait = y;
				co.m_frame = Time.frameCount;
				if (y is WaitForSeconds) co.m_waitUntil = Time.time + ((WaitForSeconds)y).m_seconds;
				return;
			}
		}

		static bool Ready(Coroutine co)
		{
			if (co.m_frame == Time.frameCount) return false;
			object w = co.m_wait;
			if (w is WaitForSeconds) return Time.time >= co.m_waitUntil;
			if (w is WWW) return ((WWW)w).isDone;
			if (w is Coroutine) return ((Coroutine)w).m_done;
			return true;
		}

		// ---- frames -------------------------------------------------------------------------

		/// One frame: input, Start, Update, coroutines, LateUpdate, then the destruction of what was destroyed.
		public static void Step(float deltaTime)
		{
			Time.Advance(deltaTime);
			Input.NextFrame();
			List<MonoBehaviour> all = Components<MonoBehaviour>();
			foreach (MonoBehaviour b in all)
				if (!b.m_started && b.isActiveAndEnabled && !b.m_destroyed) { b.m_started = true; Send(b, "Start"); }
			foreach (MonoBehaviour b in all)
				if (b.m_started && b.isActiveAndEnabled && !b.m_destroyed) Send(b, "Update");
			foreach (MonoBehaviour b in all)
				foreach (Coroutine co in b.m_coroutines.ToArray())
					if (!co.m_done && !b.m_destroyed && Ready(co)) Advance(co);
			foreach (MonoBehaviour b in all)
				if (b.m_started && b.isActiveAndEnabled && !b.m_destroyed) Send(b, "LateUpdate");
			FlushDestroyed();
		}

		/// Steps frames of a fixed length for the given time.
		public static void Run(float seconds, float frame = 1f / 60f)
		{
			for (float t = 0f; t < seconds; t += frame) Step(frame);
		}

		public static void Quit()
		{
			Broadcast("OnApplicationQuit");
			foreach (GameObject go in Hierarchy()) if (go.transform.parent == null) Destroy(go, 0f);
			FlushDestroyed();
		}

		/// Destroys every object and resets time and input: a fresh scene.
		public static void Reset()
		{
			foreach (GameObject go in Hierarchy()) if (go.transform.parent == null) Destroy(go, 0f);
			FlushDestroyed();
			s_gameObjects.Clear();
			s_components.Clear();
			quitRequested = false;
			Time.Reset();
			Input.Reset();
		}

		// ---- the scene ----------------------------------------------------------------------

		/// Builds the scene of a start: a root object with the start component whose public fields of
		/// component types each get a new object with that component, as the scene would hold them;
		/// then Awake and OnEnable run.
		public static MonoBehaviour Load(Type startClass)
		{
			GameObject root = new GameObject(startClass.Name);
			root.SetActive(false);
			MonoBehaviour start = (MonoBehaviour)root.AddComponent(startClass);
			foreach (FieldInfo f in startClass.GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				if (!typeof(Component).IsAssignableFrom(f.FieldType) || f.FieldType.IsAbstract) continue;
				// the objects of a canvas (the uGUI controls) have a RectTransform, as in the scene
				bool ui = f.FieldType.Namespace == "UnityEngine.UI" || f.FieldType == typeof(Canvas);
				GameObject go = ui ? new GameObject(f.Name, typeof(RectTransform)) : new GameObject(f.Name);
				go.transform.parent = root.transform;
				f.SetValue(start, f.FieldType == typeof(Transform) ? go.transform : go.AddComponent(f.FieldType));
			}
			root.SetActive(true);
			return start;
		}

		/// Each active object: its path, the screen rectangle of its BoxCollider (x y width height, as
		/// seen by the deepest camera that draws its layer) and the text of its TextMesh.
		public static string Dump()
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			List<Camera> cams = Components<Camera>().FindAll(c => c.isActiveAndEnabled && c.targetTexture == null);
			cams.Sort((a, b) => b.depth.CompareTo(a.depth));
			foreach (GameObject go in Hierarchy())
			{
				if (!go.activeInHierarchy) continue;
				string path = go.name;
				for (Transform p = go.transform.parent; p != null; p = p.parent) path = p.name + "/" + path;
				sb.Append(path);
				BoxCollider box = go.GetComponent<BoxCollider>();
				Camera cam = cams.Find(c => (c.cullingMask & (1 << go.layer)) != 0);
				if (box != null && box.enabled && cam != null)
				{
					Bounds b = box.bounds;
					Vector3 mn = b.min, mx = b.max;
					float x0 = float.MaxValue, y0 = float.MaxValue, x1 = float.MinValue, y1 = float.MinValue;
					for (int i = 0; i < 8; i++)
					{
						Vector3 s = cam.WorldToScreenPoint(new Vector3((i & 1) != 0 ? mx.x : mn.x, (i & 2) != 0 ? mx.y : mn.y, (i & 4) != 0 ? mx.z : mn.z));
						x0 = Math.Min(x0, s.x); y0 = Math.Min(y0, s.y); x1 = Math.Max(x1, s.x); y1 = Math.Max(y1, s.y);
					}
					sb.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, " [{0:0} {1:0} {2:0} {3:0}]", x0, y0, x1 - x0, y1 - y0);
				}
				// a texture made while running (a picture of the project, a camera frame): its size
				Renderer renderer = go.GetComponent<Renderer>();
				if (renderer != null && renderer.sharedMaterial != null && go.GetComponent<TextMesh>() == null)
					foreach (Texture t in renderer.sharedMaterial.textures)
						if (!t.m_asset) { sb.AppendFormat(" <{0}x{1}>", t.width, t.height); break; }
				TextMesh text = go.GetComponent<TextMesh>();
				if (text != null) sb.Append(" \"").Append((text.text ?? "").Replace("\n", "\\n")).Append('"');
				sb.Append('\n');
			}
			return sb.ToString();
		}

		// ---- destruction --------------------------------------------------------------------

		internal static void Destroy(Object obj, float t)
		{
			if (ReferenceEquals(obj, null) || obj.m_destroyed) return;
			s_pendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}

		static void FlushDestroyed()
		{
			List<Object> now = new List<Object>();
			for (int i = 0; i < s_pendingDestroy.Count; i++)
				if (s_pendingDestroy[i].Value <= Time.time) { now.Add(s_pendingDestroy[i].Key); s_pendingDestroy.RemoveAt(i--); }
			foreach (Object o in now) DestroyNow(o);
		}

		internal static void DestroyNow(Object obj)
		{
			if (ReferenceEquals(obj, null) || obj.m_destroyed) return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				foreach (Transform child in go.transform.m_children.ToArray()) DestroyNow(child.gameObject);
				foreach (Component c in go.m_components.ToArray()) if (!(c is Transform)) DestroyComponent(c);
				Transform p = go.transform.parent;
				if (p != null) p.m_children.Remove(go.transform);
				go.transform.m_destroyed = true;
				s_components.Remove(go.transform);
				go.m_destroyed = true;
				s_gameObjects.Remove(go);
				return;
			}
			Component comp = obj as Component;
			if (comp is Transform) { DestroyNow(comp.gameObject); return; }
			if (comp != null) { DestroyComponent(comp); return; }
			obj.m_destroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			if (c.m_destroyed) return;
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null)
			{
				BecameInactive(b, true);
				if (b.m_awoken) Send(b, "OnDestroy");
			}
			c.m_destroyed = true;
			c.gameObject.m_components.Remove(c);
			s_components.Remove(c);
		}
	}
}
