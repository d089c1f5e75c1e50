// Stand-in for the Unity player loop: the host API (frames, scene building, prefabs, resources, reports) and the object lifecycle.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Engine
	{
		public static string[] SceneNames = { "Init", "Menu" };
		public static event Action<string> Reported;
		internal static void Report(string line) => Reported?.Invoke(line);
		internal static event Action Resetting; // other stand-ins clear their own state here

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
		static readonly List<MonoBehaviour> held = new List<MonoBehaviour>();
		static readonly List<Coroutine> routines = new List<Coroutine>();
		static readonly List<(Object obj, double due)> destroyQueue = new List<(Object, double)>();
		static readonly List<(Scene scene, LoadSceneMode mode)> loads = new List<(Scene, LoadSceneMode)>();
		static int building, serial;
		static bool inStep, loading, waking, dirty;
		static double fixedAccum;

		// ---- host API ----
		public static void Reset()
		{
			inStep = waking = false;
			building = 0;
			loads.Clear();
			foreach (MonoBehaviour b in held) b.held = false;
			for (int pass = 0; pass < 3 && objects.Count > 0; pass++)
			{
				foreach (GameObject g in objects.ToArray()) if (!g.destroyed && g.tr.parentTr == null) DestroyTree(g);
				foreach (GameObject g in objects.ToArray()) g.destroyed = true;
				objects.RemoveAll(g => g.destroyed);
			}
			objects.Clear(); behaviours.Clear(); pendingStart.Clear(); routines.Clear(); destroyQueue.Clear(); held.Clear();
			dirty = false; fixedAccum = 0;
			Time.now = Time.sinceLevel = 0;
			Time.frameCount = 0;
			Time.timeScale = 1f;
			Time.fixedDeltaTime = Time.deltaTime = Time.smoothDeltaTime = 1f / 60f;
			Input.Reset();
			Resources.registered.Clear();
			// The random generator is reseeded with 1 on every Reset, so runs repeat exactly,
			// where Unity starts from a different seed each run.
			Random.InitState(1);
			PlayerPrefs.DeleteAll();
			SceneManager.active = default;
			Resetting?.Invoke();
		}

		public static void Step(int frames = 1) { for (int i = 0; i < frames; i++) Frame(); }

		internal static void BeginScene() => building++;
		internal static void EndScene()
		{
			if (building > 0) building--;
			if (building > 0) return;
			var list = held.ToArray();
			held.Clear();
			bool outer = !waking;
			waking = true;
			try { foreach (MonoBehaviour b in list) { b.held = false; if (!b.destroyed) RefreshOne(b); } }
			finally { if (outer) waking = false; }
			if (outer && !inStep && !loading) RunLoads();
		}

		public static GameObject Prefab(GameObject go)
		{
			MarkAsset(go);
			Refresh(go);
			return go;
		}

		public static void RegisterResource(string path, Object obj) => Resources.registered[path] = obj;

		// ---- frame loop ----
		static void Frame()
		{
			inStep = true;
			try
			{
				// Each frame advances exactly 1/60 s scaled by timeScale rather than measured
				// time, so with timeScale 1 and the default fixedDeltaTime, FixedUpdate runs once
				// per frame; at timeScale 0.5, dt is 1/120 and it runs every other frame.
				float dt = 1f / 60f * Time.timeScale;
				Time.frameCount++;
				Time.deltaTime = dt;
				Time.now += dt; Time.sinceLevel += dt;
				Time.smoothDeltaTime += (dt - Time.smoothDeltaTime) * 0.2f;
				Input.BeginFrame();
				for (int i = 0; i < pendingStart.Count; i++)
				{
					MonoBehaviour b = pendingStart[i];
					b.startQueued = false;
					if (b.started || !b.live || b.destroyed) continue;
					b.started = true;
					if (Invoke(b, b.cb.Start, null) is IEnumerator e) StartRoutine(b, e);
				}
				pendingStart.Clear();
				if (dt > 0)
				{
					fixedAccum += dt;
					// Catch-up is capped at five FixedUpdate calls per frame, with the remainder
					// carried over, unlike Unity, which limits it through Time.maximumDeltaTime;
					// at timeScale 10, dt is 10/60, five steps run and the leftover grows by 5/60
					// each frame.
					for (int n = 0; fixedAccum >= Time.fixedDeltaTime * 0.999 && n < 5; n++)
					{
						fixedAccum -= Time.fixedDeltaTime;
						Time.deltaTime = Time.fixedDeltaTime;
						RunPhase(2);
					}
					Time.deltaTime = dt;
				}
				RunPhase(1);
				ResumeRoutines(false);
				RunPhase(3);
				ResumeRoutines(true);
				for (int i = 0; i < destroyQueue.Count; i++)
				{
					var (o, due) = destroyQueue[i];
					if (due > Time.now + 1e-6) continue;
					destroyQueue.RemoveAt(i--);
					DestroyNow(o);
				}
			}
			finally
			{
				inStep = false;
				Input.EndFrame();
				Compact();
			}
			RunLoads();
		}

		static void RunPhase(int kind)
		{
			int n = behaviours.Count;
			for (int i = 0; i < n; i++)
			{
				MonoBehaviour b = behaviours[i];
				Action a = kind == 1 ? b.upd : kind == 2 ? b.fix : b.late;
				if (a == null || !b.live || !b.started) continue;
				try { a(); } catch (Exception ex) { Report("error: " + ex); }
			}
		}

		static void Compact()
		{
			if (dirty)
			{
				objects.RemoveAll(g => g.destroyed);
				behaviours.RemoveAll(b => b.destroyed);
				dirty = false;
			}
			routines.RemoveAll(c => c.done);
		}

		// ---- lifecycle ----
		internal sealed class Callbacks { public MethodInfo Awake, OnEnable, Start, Update, FixedUpdate, LateUpdate, OnDisable, OnDestroy; }
		static readonly Dictionary<Type, Callbacks> callbackCache = new Dictionary<Type, Callbacks>();
		static readonly Dictionary<(Type, string), MethodInfo[]> messageCache = new Dictionary<(Type, string), MethodInfo[]>();
		const BindingFlags Declared = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		// The most-derived declaration, whatever its access, as Unity's message lookup finds it.
		static MethodInfo FindCallback(Type t, string name)
		{
			for (Type c = t; c != null && c != typeof(MonoBehaviour); c = c.BaseType)
			{
				MethodInfo m = c.GetMethod(name, Declared, null, Type.EmptyTypes, null);
				if (m != null) return m;
			}
			return null;
		}

		static Callbacks GetCallbacks(Type t)
		{
			if (callbackCache.TryGetValue(t, out Callbacks cb)) return cb;
			cb = new Callbacks
			{
				Awake = FindCallback(t, "Awake"), OnEnable = FindCallback(t, "OnEnable"), Start = FindCallback(t, "Start"),
				Update = FindCallback(t, "Update"), FixedUpdate = FindCallback(t, "FixedUpdate"), LateUpdate = FindCallback(t, "LateUpdate"),
				OnDisable = FindCallback(t, "OnDisable"), OnDestroy = FindCallback(t, "OnDestroy")
			};
			return callbackCache[t] = cb;
		}

		static Action Bind(MonoBehaviour b, MethodInfo m) => m != null && m.ReturnType == typeof(void) ? (Action)m.CreateDelegate(typeof(Action), b) : null;

		internal static MethodInfo FindMessage(Type t, string name, object value)
		{
			if (!messageCache.TryGetValue((t, name), out MethodInfo[] found))
			{
				var l = new List<MethodInfo>();
				for (Type c = t; c != null && c != typeof(MonoBehaviour); c = c.BaseType)
					foreach (MethodInfo m in c.GetMethods(Declared))
						if (m.Name == name && m.GetParameters().Length <= 1 && !l.Exists(x => x.GetBaseDefinition() == m.GetBaseDefinition())) l.Add(m);
				messageCache[(t, name)] = found = l.ToArray();
			}
			MethodInfo zero = null;
			foreach (MethodInfo m in found)
			{
				ParameterInfo[] p = m.GetParameters();
				if (p.Length == 0) { zero ??= m; continue; }
				if (value == null ? !p[0].ParameterType.IsValueType : p[0].ParameterType.IsInstanceOfType(value)) return m;
			}
			return zero;
		}

		internal static object Invoke(object target, MethodInfo m, object[] args)
		{
			if (m == null) return null;
			try { return m.Invoke(m.IsStatic ? null : target, args); }
			catch (TargetInvocationException ex) { Report("error: " + ex.InnerException); }
			catch (Exception ex) { Report("error: " + ex); }
			return null;
		}

		internal static Component AddComponent(GameObject go, Type type, bool wake)
		{
			if (type == null || type.IsAbstract || type.IsInterface || !typeof(Component).IsAssignableFrom(type))
			{
				Report("error: AddComponent asking for invalid type " + type);
				return null;
			}
			var c = (Component)RuntimeHelpers.GetUninitializedObject(type);
			c.go = go;
			go.comps.Add(c);
			try { type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null)?.Invoke(c, null); }
			catch (TargetInvocationException ex) { Report("error: " + ex.InnerException); }
			c.go = go;
			if (c is MonoBehaviour mb)
			{
				mb.cb = GetCallbacks(type);
				mb.upd = Bind(mb, mb.cb.Update);
				mb.fix = Bind(mb, mb.cb.FixedUpdate);
				mb.late = Bind(mb, mb.cb.LateUpdate);
				behaviours.Add(mb);
				if (wake && !go.asset)
				{
					// While a scene is being built, Awake and OnEnable wait in held until the
					// outermost EndScene, whereas Unity runs Awake inside AddComponent.
					if (building > 0) { mb.held = true; held.Add(mb); }
					else RefreshOne(mb);
				}
			}
			return c;
		}

		// Brings a behaviour's state in line with its object: first activation wakes it (Awake), then OnEnable/OnDisable.
		internal static void RefreshOne(MonoBehaviour b)
		{
			if (b.held || b.cb == null) return;
			GameObject go = b.go;
			bool act = !b.destroyed && !go.asset && go.activeInHierarchy;
			if (act && !b.awoken)
			{
				b.awoken = true;
				Invoke(b, b.cb.Awake, null);
				act = !b.destroyed && !go.asset && go.activeInHierarchy;
			}
			bool should = act && b.enabledField;
			if (should && !b.live)
			{
				b.live = true;
				if (!b.started && !b.startQueued) { b.startQueued = true; pendingStart.Add(b); }
				Invoke(b, b.cb.OnEnable, null);
			}
			else if (!should && b.live)
			{
				b.live = false;
				Invoke(b, b.cb.OnDisable, null);
				if (!act) b.StopAllCoroutines();
			}
		}

		internal static void Refresh(GameObject go)
		{
			if (go.destroyed) return;
			foreach (Component c in go.comps.ToArray()) if (c is MonoBehaviour b) RefreshOne(b);
			foreach (Transform t in go.tr.children.ToArray()) Refresh(t.go);
		}

		// A fresh clone (or other new tree): wake it now, or at EndScene while a scene is being built.
		internal static void Wake(GameObject root)
		{
			if (root.asset) return;
			// Unity runs Awake and OnEnable inside Instantiate; here, during scene building, each
			// behaviour of the clone that has not yet woken is held and woken with the rest at
			// EndScene.
			if (building == 0) { Refresh(root); return; }
			var all = new List<GameObject>();
			Collect(root, all);
			foreach (GameObject g in all)
				foreach (Component c in g.comps)
					if (c is MonoBehaviour b && !b.awoken && !b.held) { b.held = true; held.Add(b); }
		}

		internal static void MarkAsset(GameObject g)
		{
			g.asset = true;
			foreach (Transform t in g.tr.children) MarkAsset(t.go);
		}

		static void Collect(GameObject g, List<GameObject> all)
		{
			all.Add(g);
			foreach (Transform t in g.tr.children) Collect(t.go, all);
		}

		// ---- destruction ----
		internal static void ScheduleDestroy(Object o, float t)
		{
			if (o is null || o.destroyed) return;
			destroyQueue.Add((o, t > 0 ? Time.now + t : double.MinValue));
		}

		internal static void DestroyNow(Object o)
		{
			if (o is null || o.destroyed || (o as GameObject ?? (o as Component)?.go)?.dying == true) return;
			if (o is GameObject g) DestroyTree(g);
			else if (o is Transform) Report("error: Destroying the transform component is not allowed.");
			else if (o is Component c)
			{
				if (c is MonoBehaviour b)
				{
					if (b.live) { b.live = false; Invoke(b, b.cb.OnDisable, null); }
					b.StopAllCoroutines();
					if (b.awoken) Invoke(b, b.cb.OnDestroy, null);
				}
				c.destroyed = true;
				c.go.comps.Remove(c);
				dirty = true;
			}
			else o.destroyed = true;
		}

		static void DestroyTree(GameObject root)
		{
			var all = new List<GameObject>();
			Collect(root, all);
			foreach (GameObject g in all) g.dying = true;
			foreach (GameObject g in all)
				foreach (Component c in g.comps.ToArray())
					if (c is MonoBehaviour b)
					{
						if (b.live) { b.live = false; Invoke(b, b.cb.OnDisable, null); }
						b.StopAllCoroutines();
					}
			foreach (GameObject g in all)
				foreach (Component c in g.comps.ToArray())
					if (c is MonoBehaviour b && b.awoken) Invoke(b, b.cb.OnDestroy, null);
			foreach (GameObject g in all)
			{
				g.destroyed = true;
				foreach (Component c in g.comps) c.destroyed = true;
			}
			root.tr.parentTr?.children.Remove(root.tr);
			root.tr.parentTr = null;
			dirty = true;
		}

		// ---- coroutines ----
		internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator e)
		{
			if (e == null) return null;
			if (owner.destroyed || !owner.go.activeInHierarchy)
			{
				Report("error: Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { owner = owner, root = e };
			c.stack.Push(e);
			(owner.routines ??= new List<Coroutine>()).Add(c);
			routines.Add(c);
			Advance(c);
			return c;
		}

		internal static void EndRoutine(Coroutine c)
		{
			c.done = true;
			c.owner.routines?.Remove(c);
		}

		static void Advance(Coroutine c)
		{
			while (!c.done)
			{
				IEnumerator top = c.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception ex) { Report("error: " + ex); EndRoutine(c); return; }
				if (c.done) return;
				if (!more)
				{
					c.stack.Pop();
					if (c.stack.Count == 0) { EndRoutine(c); return; }
					continue;
				}
				object y = top.Current;
				c.frame = Time.frameCount;
				c.serial = serial;
				if (y is IEnumerator inner) { c.stack.Push(inner); continue; }
				if (y is WaitForSeconds w) { c.wait = 1; c.until = Time.now + w.seconds; return; }
				c.wait = y is WaitForEndOfFrame ? 2 : 0;
				return;
			}
		}

		static void ResumeRoutines(bool endOfFrame)
		{
			serial++;
			int n = routines.Count;
			for (int i = 0; i < n; i++)
			{
				Coroutine c = routines[i];
				if (c.done) continue;
				if (c.owner.destroyed || !c.owner.go.activeInHierarchy) { EndRoutine(c); continue; }
				bool ready = endOfFrame ? c.wait == 2 && c.serial < serial
					: c.wait == 0 ? c.frame < Time.frameCount
					: c.wait == 1 && c.frame < Time.frameCount && Time.now >= c.until - 1e-5;
				if (ready) Advance(c);
			}
		}

		// ---- scenes ----
		internal static void RequestLoad(Scene s, LoadSceneMode mode)
		{
			loads.Add((s, mode));
			// Outside a frame and outside scene building the load runs at once; requested inside a
			// Step it runs after that frame ends, which stands in for Unity loading a scene
			// requested with LoadScene in the next frame.
			if (!inStep && building == 0 && !loading && !waking) RunLoads();
		}

		static void RunLoads()
		{
			if (loading) return;
			loading = true;
			try
			{
				while (loads.Count > 0)
				{
					var (s, mode) = loads[0];
					loads.RemoveAt(0);
					if (mode == LoadSceneMode.Single)
					{
						foreach (GameObject g in objects.ToArray())
							if (!g.destroyed && !g.asset && !g.ddol && g.tr.parentTr == null) DestroyTree(g);
						destroyQueue.RemoveAll(d => d.obj.destroyed);
						Time.sinceLevel = 0;
						SceneManager.active = s;
					}
					BeginScene();
					try { SceneManager.RaiseLoaded(s, mode); }
					catch (Exception ex) { Report("error: " + ex); }
					finally { EndScene(); }
					Compact();
				}
			}
			finally { loading = false; }
		}
	}
}
