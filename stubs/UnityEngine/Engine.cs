// Stand-in for the Unity engine (UnityEngine): the player loop. It keeps the scene's objects,
// calls Awake, Start, Update and LateUpdate on active ones, runs coroutines, sends messages,
// destroys at the end of the frame and loads scenes through the host. Not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Object> toDestroy = new List<Object>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static bool building;
		static int frame;
		internal static string pendingScene, pendingScreenshot;

		/// <summary>Every line a player would notice, in order.</summary>
		public static readonly List<string> Lines = new List<string>();
		/// <summary>Builds the named scene's objects; false for an unknown name. Set by the host.</summary>
		public static Func<string, bool> SceneBuilder;
		/// <summary>Raised once a frame, after LateUpdate, for stand-ins that work on the frame loop.</summary>
		public static event Action Frame;
		public static bool QuitRequested { get; internal set; }
		public static string Scene { get; private set; }
		/// <summary>The simulated device's frame rate; Application.targetFrameRate caps it.</summary>
		public static float DeviceFps = 60;
		public static bool Echo = true;

		public static IEnumerable<GameObject> Objects { get { return objects.ToList(); } }

		public static void Print(string line)
		{
			Lines.Add(line);
			if (Echo) Console.WriteLine(line);
		}

		/// <summary>Forgets everything: a new start of the program.</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects) go.destroyed = true;
			objects.Clear();
			toDestroy.Clear();
			Lines.Clear();
			Frame = null;
			pendingScene = pendingScreenshot = null;
			QuitRequested = false;
			Scene = null;
			DeviceFps = 60;
			Time.timeScale = 1;
			Time.time = Time.timeSinceLevelLoad = 0;
			Application.targetFrameRate = -1;
			Input.mouseDown = Input.mouseUp = false;
			Input.keysDown.Clear();
			PlayerPrefs.Forget();
			Random.Reseed();
		}

		public static bool LoadScene(string name)
		{
			foreach (GameObject go in objects.ToList()) Kill(go);
			objects.Clear();
			Time.timeSinceLevelLoad = 0;
			building = true;
			bool known;
			try { known = SceneBuilder != null && SceneBuilder(name); }
			finally { building = false; }
			if (!known) return false;
			Scene = name;
			Print("scene: " + name);
			foreach (GameObject go in objects.ToList())
				if (go.activeInHierarchy) AwakeAll(go);
			return true;
		}

		internal static void Register(GameObject go) { objects.Add(go); }

		/// <summary>Takes an object and its children out of the scene: a prefab that Instantiate copies.</summary>
		public static void MakePrefab(GameObject go)
		{
			objects.Remove(go);
			foreach (Transform child in go.transform.children) MakePrefab(child.gameObject);
		}

		internal static void Added(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null && !building && c.gameObject.activeInHierarchy) Awake(b);
		}

		internal static void ActiveChanged(GameObject go, bool nowActive)
		{
			if (building) return;
			if (nowActive) AwakeAll(go);
			else ForEach(go, b => b.coroutines.Clear());
		}

		// The object itself and the children that follow its active state.
		static void ForEach(GameObject go, Action<MonoBehaviour> action)
		{
			foreach (Component c in go.components.ToList())
				if (c is MonoBehaviour && !c.destroyed) action((MonoBehaviour)c);
			foreach (Transform child in go.transform.children.ToList())
				if (child.gameObject.activeSelf) ForEach(child.gameObject, action);
		}

		static void AwakeAll(GameObject go) { ForEach(go, b => { if (!b.awoken) Awake(b); }); }

		static void Awake(MonoBehaviour b)
		{
			b.awoken = true;
			Call(b, "Awake");
		}

		static MethodInfo Find(Type type, string name, Type argument)
		{
			string key = type.FullName + "." + name + "/" + (argument == null ? "" : argument.FullName);
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name) continue;
					ParameterInfo[] ps = m.GetParameters();
					if (argument != null && ps.Length == 1 && ps[0].ParameterType.IsAssignableFrom(argument)) { found = m; break; }
					if (ps.Length == 0 && found == null) found = m;
				}
			methods[key] = found;
			return found;
		}

		// Runs a script's method; an exception is printed and the frame goes on, as in Unity.
		static bool Call(MonoBehaviour b, string name, object argument = null)
		{
			MethodInfo m = Find(b.GetType(), name, argument == null ? null : argument.GetType());
			if (m == null) return false;
			try
			{
				object result = m.Invoke(b, m.GetParameters().Length == 1 ? new[] { argument } : null);
				IEnumerator routine = result as IEnumerator;
				if (routine != null) StartCoroutine(b, routine);
			}
			catch (TargetInvocationException e) { Report(e.InnerException); }
			return true;
		}

		static void Report(Exception e)
		{
			string where = (e.StackTrace ?? "").Split('\n').FirstOrDefault() ?? "";
			Print("exception: " + e.GetType().Name + ": " + e.Message + " " + where.Trim());
		}

		internal static void SendMessage(GameObject go, string name, object value)
		{
			if (!go || !go.activeInHierarchy) return;
			bool received = false;
			foreach (Component c in go.components.ToList())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null && !b.destroyed) received |= Call(b, name, value);
			}
			if (!received) Print("error: SendMessage " + name + " has no receiver!");
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine { owner = owner };
			if (!owner.gameObject.activeInHierarchy)
			{
				Print("error: Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				co.done = true;
				return co;
			}
			co.stack.Push(routine);
			owner.coroutines.Add(co);
			Step(co);
			return co;
		}

		// Runs a coroutine up to its next yield; the yielded value says when it goes on.
		static void Step(Coroutine co)
		{
			co.steppedFrame = frame;
			co.waitFor = null;
			co.resumeAt = 0;
			while (co.stack.Count > 0)
			{
				IEnumerator top = co.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Report(e); more = false; co.stack.Clear(); }
				if (!more) { if (co.stack.Count > 0) co.stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator) { co.stack.Push((IEnumerator)y); continue; }
				if (y is WaitForSeconds) co.resumeAt = Time.time + ((WaitForSeconds)y).seconds;
				else if (y is Coroutine) co.waitFor = (Coroutine)y;
				return;
			}
			co.done = true;
			co.owner.coroutines.Remove(co);
		}

		static bool Ready(Coroutine co)
		{
			if (co.done || co.steppedFrame == frame) return false;
			if (co.waitFor != null) return co.waitFor.done;
			return Time.time >= co.resumeAt;
		}

		static IEnumerable<MonoBehaviour> Live()
		{
			foreach (GameObject go in objects.ToList())
				foreach (Component c in go.components.ToList())
				{
					MonoBehaviour b = c as MonoBehaviour;
					if (b != null && !b.destroyed && go.activeInHierarchy) yield return b;
				}
		}

		/// <summary>One frame of the player loop.</summary>
		public static void Step()
		{
			frame++;
			// Every frame lasts exactly 1/fps seconds, with fps being DeviceFps capped by
			// targetFrameRate. For example, 60 with a target of 30 gives a deltaTime of 0.0333 at
			// timeScale 1. Unity instead measures real elapsed time, so timings here are
			// repeatable but idealised.
			float fps = Application.targetFrameRate > 0 ? Math.Min(DeviceFps, Application.targetFrameRate) : DeviceFps;
			float dt = 1f / fps;
			Time.unscaledDeltaTime = dt;
			Time.deltaTime = dt * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.timeSinceLevelLoad += Time.deltaTime;
			foreach (GameObject go in objects.ToList())
				foreach (Component c in go.components)
					if (c is AudioSource) ((AudioSource)c).Advance(dt);

			// Only Start, Update, coroutine steps and LateUpdate run in a frame, unlike Unity's
			// loop, which also calls FixedUpdate and, on activation, OnEnable.
			foreach (MonoBehaviour b in Live())
				if (b.enabled && b.awoken && !b.started) { b.started = true; Call(b, "Start"); }
			foreach (MonoBehaviour b in Live())
				if (b.enabled && b.started && !b.destroyed) Call(b, "Update");
			foreach (MonoBehaviour b in Live())
				foreach (Coroutine co in b.coroutines.ToList())
					if (Ready(co) && !b.destroyed && b.owner.activeInHierarchy) Step(co);
			foreach (MonoBehaviour b in Live())
				if (b.enabled && b.started && !b.destroyed) Call(b, "LateUpdate");
			if (Frame != null) Frame();
			EndOfFrame();
		}

		static void EndOfFrame()
		{
			Input.mouseDown = Input.mouseUp = false;
			Input.keysDown.Clear();
			if (pendingScreenshot != null)
			{
				// Writes the same fixed image bytes on every call, where Unity would save the
				// rendered frame.
				File.WriteAllBytes(pendingScreenshot, BlankPng);
				Print("screenshot: " + Path.GetFileName(pendingScreenshot));
				pendingScreenshot = null;
			}
			foreach (Object o in toDestroy.ToList())
			{
				if (o.destroyed) continue;
				GameObject go = o as GameObject;
				if (go != null) { Kill(go); if (go.transform.parent != null) go.transform.SetParentOnly(null); }
				else
				{
					Component c = (Component)o;
					c.destroyed = true;
					if (c is MonoBehaviour) { ((MonoBehaviour)c).coroutines.Clear(); Call((MonoBehaviour)c, "OnDestroy"); }
					c.owner.components.Remove(c);
				}
			}
			toDestroy.Clear();
			if (pendingScene != null)
			{
				string name = pendingScene;
				pendingScene = null;
				if (!LoadScene(name)) Print("error: scene " + name + " is not in the build");
			}
		}

		static void Kill(GameObject go)
		{
			foreach (Transform child in go.transform.children.ToList()) Kill(child.owner);
			foreach (Component c in go.components)
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null && !b.destroyed) { b.coroutines.Clear(); if (b.awoken) Call(b, "OnDestroy"); }
				c.destroyed = true;
			}
			go.destroyed = true;
			objects.Remove(go);
		}

		internal static void Destroy(Object o)
		{
			if (o) toDestroy.Add(o);
		}

		internal static Object FindObjectOfType(Type type)
		{
			foreach (GameObject go in objects)
			{
				if (!go.activeInHierarchy) continue;
				Component c = go.GetComponent(type);
				if (c != null) return c;
			}
			return null;
		}

		/// <summary>Delivers a contact between two objects, as 2D physics would.</summary>
		public static void Contact(GameObject a, GameObject b)
		{
			Collider2D ca = a.GetComponent<Collider2D>(), cb = b.GetComponent<Collider2D>();
			bool trigger = (ca != null && ca.isTrigger) || (cb != null && cb.isTrigger);
			Deliver(a, cb, trigger);
			Deliver(b, ca, trigger);
		}

		static void Deliver(GameObject to, Collider2D other, bool trigger)
		{
			if (!to.activeInHierarchy || other == null) return;
			foreach (Component c in to.components.ToList())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b == null || b.destroyed) continue;
				if (trigger) Call(b, "OnTriggerEnter2D", other);
				else Call(b, "OnCollisionEnter2D", new Collision2D(other));
			}
		}

		public static void Press(Vector3 point) { Input.mousePosition = point; Input.mouseDown = true; }
		public static void Release(Vector3 point) { Input.mousePosition = point; Input.mouseUp = true; }
		public static void PressKey(KeyCode key) { Input.keysDown.Add(key); }

		internal static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			List<Component> copies = new List<Component>();
			GameObject root = Copy(source, null, map, copies);
			root.name = source.name + "(Clone)";
			foreach (Component c in copies) Repoint(c, map);
			root.transform.position = position;
			root.transform.rotation = rotation;
			if (root.activeInHierarchy) AwakeAll(root);
			return original is GameObject ? (Object)root : map[original];
		}

		static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> map, List<Component> copies)
		{
			GameObject go = new GameObject(source.name) { layer = source.layer };
			if (!source.activeSelf) go.SetActive(false);
			go.transform.SetParentOnly(parent);
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localRotation = source.transform.localRotation;
			go.transform.localScale = source.transform.localScale;
			map[source] = go;
			map[source.transform] = go.transform;
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed) continue;
				// A memberwise copy carries every field, private and non-serialized ones included,
				// whereas Unity's Instantiate copies only serialized fields and leaves the rest at
				// their defaults. Cloned resets only what MonoBehaviour.Cloned clears.
				Component copy = (Component)c.ShallowCopy();
				copy.Cloned();
				go.Attach(copy);
				map[c] = copy;
				copies.Add(copy);
			}
			foreach (Transform child in source.transform.children) Copy(child.gameObject, go.transform, map, copies);
			return go;
		}

		// References into the prefab point into the copy; assets stay shared.
		static void Repoint(Component c, Dictionary<Object, Object> map)
		{
			// Only fields holding an Object or an Object[] are pointed into the clone. Unity also
			// remaps references held in serialized lists, which here keep pointing at the
			// original's objects.
			for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object v = f.GetValue(c);
					Object o = v as Object;
					Object mapped;
					if (o != null && map.TryGetValue(o, out mapped)) f.SetValue(c, mapped);
					else if (v is Object[])
					{
						Array a = (Array)((Array)v).Clone();
						for (int i = 0; i < a.Length; i++)
							if (a.GetValue(i) != null && map.TryGetValue((Object)a.GetValue(i), out mapped)) a.SetValue(mapped, i);
						f.SetValue(c, a);
					}
				}
		}

		static readonly byte[] BlankPng = Convert.FromBase64String(
			"iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8/5+hHgAHggJ/PchI7wAAAABJRU5ErkJggg==");
	}
}
