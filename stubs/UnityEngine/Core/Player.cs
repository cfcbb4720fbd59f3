// Stand-in for the Unity engine: the player loop (scenes, lifecycle callbacks by name, coroutines, destroys, frames).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Player
	{
		static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
		internal static readonly List<GameObject> Objects = new List<GameObject>();
		static List<Component> building;
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<(Object obj, float due)> pendingDestroy = new List<(Object, float)>();
		static (AsyncOperation op, int scene)? pendingLoad;
		static int tick;

		public static int CurrentScene { get; private set; } = -1;
		public static List<string> Log { get; } = new List<string>();
		public static int ErrorCount { get; internal set; }
		public static bool QuitRequested { get; internal set; }

		public static void RegisterScene(int index, Action build) => scenes[index] = build;
		// The game's types whose references the scene leaves empty (the running game sets them): no placeholder for them.
		public static List<Type> RuntimeTypes { get; } = new List<Type>();
		// A blank object of the unwritten scene (as the serializer's placeholders): for scene data the start sets.
		public static GameObject Placeholder(Transform parent, string name) => SceneFill.Child(parent, name);

		public static void LoadScene(int index)
		{
			foreach (var g in Objects.Where(g => g.transform.parent == null && !g.keep).ToList()) DestroyNow(g, true);
			CurrentScene = index;
			var built = building = new List<Component>();
			try
			{
				if (scenes.TryGetValue(index, out var build)) build();
				else Debug.LogError("Scene " + index + " is not registered");
				for (int i = 0; i < built.Count; i++) if (!built[i].destroyed) SceneFill.Fill(built[i]);
			}
			finally { building = null; }
			foreach (var c in built) if (!c.destroyed && c.go.activeInHierarchy) Wake(c);
		}
		internal static void LoadSceneAsync(int index, AsyncOperation op) => pendingLoad = (op, index);

		public static void Frames(int n) { for (int i = 0; i < n; i++) Frame(); }
		public static void Frame()
		{
			if (pendingLoad is var (op, scene))
			{
				pendingLoad = null;
				LoadScene(scene);
				op.isDone = true;
			}
			tick++;
			var list = Components(false).OfType<MonoBehaviour>().ToList();
			foreach (var mb in list) if (Live(mb) && !mb.started) { mb.started = true; Call(mb, Start); }
			foreach (var mb in list) if (Live(mb) && mb.started) Call(mb, FixedUpdate);
			foreach (var body in Components(false).OfType<Rigidbody>().ToList()) body.Step(Time.fixedDeltaTime);
			foreach (var mb in list) if (Live(mb) && mb.started) Call(mb, Update);
			foreach (var c in coroutines.ToList()) Step(c);
			coroutines.RemoveAll(c => c.done);
			foreach (var d in pendingDestroy.ToList())
				if (d.due <= Time.time) { pendingDestroy.Remove(d); DestroyNow(d.obj, true); }
			foreach (var mb in list) if (Live(mb) && mb.started) Call(mb, LateUpdate);
			Time.Advance();
			Input.EndFrame();
		}

		public static void Reset()
		{
			foreach (var g in Objects) { g.destroyed = true; foreach (var c in g.comps) c.destroyed = true; }
			Objects.Clear(); coroutines.Clear(); pendingDestroy.Clear();
			building = null; pendingLoad = null; CurrentScene = -1;
			Time.Reset(); Input.Reset(); Random.InitState(0); PlayerPrefs.Drop();
			Log.Clear(); ErrorCount = 0; QuitRequested = false;
		}

		// --- objects
		internal static void Register(GameObject g) => Objects.Add(g);
		internal static IEnumerable<Component> Components(bool includeInactive) =>
			Objects.Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.comps).Where(c => !c.destroyed);
		internal static Object[] TypedArray(Type type, IEnumerable<object> items)
		{
			var l = items.ToList();
			var a = Array.CreateInstance(type, l.Count);
			for (int i = 0; i < l.Count; i++) a.SetValue(l[i], i);
			return (Object[])a;
		}
		static bool Live(MonoBehaviour mb) => !mb.destroyed && mb.awoken && mb.enabled && mb.go.activeInHierarchy;

		internal static void Added(Component c, bool fill)
		{
			if (building != null) { building.Add(c); return; }
			if (fill) SceneFill.Fill(c);
			if (c.go.activeInHierarchy) Wake(c);
		}
		static void Wake(Component c)
		{
			if (c.awoken || c.destroyed) return;
			c.awoken = true;
			if (!(c is MonoBehaviour mb)) return;
			Call(mb, Awake);
			if (mb.enabled && !mb.destroyed && mb.go.activeInHierarchy) Call(mb, OnEnable);
		}

		internal static void ActiveChanged(GameObject go, bool nowActive)
		{
			if (building == null) Walk(go, nowActive, true);
		}
		static void Walk(GameObject g, bool on, bool root)
		{
			if (!root && !g.activeSelf) return;
			foreach (var c in g.comps.ToList())
			{
				if (c.destroyed) continue;
				if (on && !c.awoken) Wake(c);
				else if (c.awoken && c is MonoBehaviour mb && mb.enabled) { Call(mb, on ? OnEnable : OnDisable); if (!on) StopCoroutines(r => r.owner == mb); }
			}
			foreach (var ch in g.transform.children.ToList()) Walk(ch.gameObject, on, false);
		}

		internal static void ScheduleDestroy(Object obj, float due) => pendingDestroy.Add((obj, due));
		internal static void DestroyNow(Object obj, bool callbacks)
		{
			if (obj.destroyed) return;
			if (obj is GameObject g)
			{
				bool wasActive = g.activeInHierarchy;
				var tree = g.Tree(true).ToList();
				foreach (var x in tree) x.dying = true; // as in Unity, an object being destroyed is no longer active (Find skips it)
				if (callbacks && wasActive) Walk(g, false, true);
				if (callbacks) foreach (var c in tree.SelectMany(x => x.comps).ToList()) if (c.awoken && c is MonoBehaviour mb) Call(mb, OnDestroy);
				g.transform._parent?.children.Remove(g.transform);
				g.transform._parent = null;
				foreach (var x in tree) { x.destroyed = true; Objects.Remove(x); foreach (var c in x.comps) Gone(c); }
			}
			else if (obj is Transform) Debug.LogError("Can't destroy Transform component of '" + obj.name + "'.");
			else if (obj is Component c)
			{
				if (callbacks && c.awoken && c is MonoBehaviour mb)
				{
					if (mb.enabled && mb.go.activeInHierarchy) Call(mb, OnDisable);
					Call(mb, OnDestroy);
				}
				c.go.comps.Remove(c);
				Gone(c);
			}
			else obj.destroyed = true;
		}
		static void Gone(Component c)
		{
			c.destroyed = true;
			if (c is MonoBehaviour mb) StopCoroutines(r => r.owner == mb);
		}

		// --- callbacks by name
		internal const int Awake = 0, OnEnable = 1, Start = 2, Update = 3, LateUpdate = 4, FixedUpdate = 5, OnDisable = 6, OnDestroy = 7;
		static readonly string[] names = { "Awake", "OnEnable", "Start", "Update", "LateUpdate", "FixedUpdate", "OnDisable", "OnDestroy" };
		static readonly Dictionary<Type, MethodInfo[]> cache = new Dictionary<Type, MethodInfo[]>();
		internal static MethodInfo Method(Type t, string name)
		{
			for (; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				var m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				if (m != null) return m;
			}
			return null;
		}
		internal static void Call(MonoBehaviour mb, int which)
		{
			var t = mb.GetType();
			if (!cache.TryGetValue(t, out var ms)) cache[t] = ms = names.Select(n => Method(t, n)).ToArray();
			if (ms[which] == null) return;
			try
			{
				if (ms[which].Invoke(mb, BindingFlags.DoNotWrapExceptions, null, null, null) is IEnumerator e) StartCoroutine(mb, e);
			}
			catch (Exception ex) { Debug.LogError(ex); }
		}

		// --- coroutines
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null) return null;
			if (!owner.go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { owner = owner, routine = routine };
			coroutines.Add(c);
			Advance(c);
			return c;
		}
		internal static void StopCoroutines(Func<Coroutine, bool> match) { foreach (var c in coroutines) if (match(c)) c.done = true; }
		static void Step(Coroutine c)
		{
			if (c.done || c.tick == tick) return;
			if (c.owner.destroyed || !c.owner.go.activeInHierarchy) { c.done = true; return; }
			bool ready = c.wait switch
			{
				WaitForSeconds _ => Time.time >= c.resumeAt,
				CustomYieldInstruction y => !y.keepWaiting,
				AsyncOperation op => op.isDone,
				Coroutine inner => inner.done,
				_ => true
			};
			if (ready) Advance(c);
		}
		static void Advance(Coroutine c)
		{
			c.tick = tick;
			try
			{
				if (!c.routine.MoveNext()) { c.done = true; return; }
			}
			catch (Exception ex) { c.done = true; Debug.LogError(ex); return; }
			object y = c.routine.Current;
			if (y is IEnumerator e && !(y is CustomYieldInstruction)) y = StartCoroutine(c.owner, e);
			if (y is WaitForSeconds w) c.resumeAt = Time.time + w.seconds;
			c.wait = y;
		}

		// --- Instantiate
		internal static Object Clone(Object original, Transform parent, bool placed, Vector3 pos, Quaternion rot)
		{
			GameObject src = original as GameObject ?? (original as Component)?.go;
			if (src == null)
			{
				var o = original.CloneRaw();
				o.name = original.name + "(Clone)";
				return o;
			}
			var map = new Dictionary<Object, Object>();
			var made = new List<Component>();
			GameObject root = CloneTree(src, null, map, made);
			root.name = src.name + "(Clone)";
			Transform t = root.transform;
			if (parent != null) t.SetParent(parent, false);
			if (placed) { t.position = pos; t.rotation = rot; }
			else { t.position = src.transform.position; t.rotation = src.transform.rotation; }
			foreach (var c in made) SceneFill.Remap(c, map);
			foreach (var c in made) if (!c.destroyed && c.go != null && !c.go.destroyed) Added(c, false);
			return map[original];
		}
		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<Component> made)
		{
			var g = new GameObject(src.name) { tag = src.tag, layer = src.layer, _active = src._active, placeholder = src.placeholder };
			map[src] = g;
			map[src.transform] = g.transform;
			g.transform.CopyFrom(src.transform);
			if (parent != null) { g.transform._parent = parent; parent.children.Add(g.transform); }
			foreach (var c in src.comps.Skip(1))
			{
				var k = (Component)c.CloneRaw();
				k.go = g; k.awoken = k.started = false;
				g.comps.Add(k);
				map[c] = k;
				made.Add(k);
			}
			foreach (var ch in src.transform.children) CloneTree(ch.gameObject, g.transform, map, made);
			return g;
		}
	}
}
