// Stand-in for Unity's object model: Object (fake null, Destroy, Instantiate, Find*), Component, Behaviour, MonoBehaviour, ScriptableObject, Resources.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string objName = "";
		static int nextId;
		readonly int instanceId = ++nextId;

		public virtual string name { get { return objName; } set { objName = value; } }
		public int GetInstanceID() => instanceId;
		public override string ToString() => name + " (" + GetType().FullName + ")";
		public override bool Equals(object o) => ReferenceEquals(this, o) || o == null && destroyed;
		public override int GetHashCode() => instanceId;

		public static bool operator ==(Object a, Object b)
		{
			bool an = a is null || a.destroyed, bn = b is null || b.destroyed;
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;

		public static void Destroy(Object obj) => Engine.ScheduleDestroy(obj, 0f);
		public static void Destroy(Object obj, float t) => Engine.ScheduleDestroy(obj, t);
		public static void DestroyImmediate(Object obj) => Engine.DestroyNow(obj);
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			// Unity only keeps root objects and warns about any other; this stub marks the root of
			// whatever hierarchy the object sits in.
			if (go != null) go.transform.root.gameObject.ddol = true;
		}

		public static Object Instantiate(Object original) => Cloner.Clone(original);
		public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original);

		// Components (or GameObjects) on active objects of the playing scene(s); assets are never found.
		public static Object[] FindObjectsOfType(Type type)
		{
			var found = new List<Object>();
			foreach (GameObject go in Engine.objects)
			{
				if (go.destroyed || go.asset || !go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) { found.Add(go); continue; }
				foreach (Component c in go.comps) if (type.IsInstanceOfType(c) && !c.destroyed) found.Add(c);
			}
			Array a = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) a.SetValue(found[i], i);
			return a as Object[] ?? found.ToArray();
		}
		public static Object FindObjectOfType(Type type) { var a = FindObjectsOfType(type); return a.Length > 0 ? a[0] : null; }
		public static T[] FindObjectsOfType<T>() where T : Object => (T[])FindObjectsOfType(typeof(T));
	}

	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject => go;
		public Transform transform => go?.transform;
		public string tag { get { return go.tag; } set { go.tag = value; } }
		public override string name { get { return go != null ? go.name : base.name; } set { if (go != null) go.name = value; else base.name = value; } }
		public T GetComponent<T>() => go.GetComponent<T>();
		public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
		public void SendMessage(string methodName, object value) => go.SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, object value, SendMessageOptions options) => go.SendMessage(methodName, value, options);
	}

	public class Behaviour : Component
	{
		internal bool enabledField = true;
		public bool enabled
		{
			get { return enabledField; }
			set { if (enabledField == value) return; enabledField = value; if (this is MonoBehaviour mb) Engine.RefreshOne(mb); }
		}
		public bool isActiveAndEnabled => enabledField && go != null && go.activeInHierarchy;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, live, started, startQueued, held;
		internal Engine.Callbacks cb;
		internal Action upd, fix, late;
		internal List<Coroutine> routines;

		public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartRoutine(this, routine);
		public Coroutine StartCoroutine(string methodName)
		{
			MethodInfo m = null;
			for (Type t = GetType(); t != null && m == null; t = t.BaseType)
				foreach (MethodInfo c in t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (c.Name == methodName && c.GetParameters().Length == 0) { m = c; break; }
			if (m == null) { Engine.Report("error: Coroutine '" + methodName + "' couldn't be started!"); return null; }
			return Engine.StartRoutine(this, (IEnumerator)Engine.Invoke(this, m, null));
		}
		public void StopCoroutine(IEnumerator routine)
		{
			if (routines == null || routine == null) return;
			foreach (Coroutine c in routines.ToArray()) if (c.root == routine) Engine.EndRoutine(c);
		}
		public void StopAllCoroutines()
		{
			if (routines == null) return;
			foreach (Coroutine c in routines.ToArray()) Engine.EndRoutine(c);
		}
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
		public static ScriptableObject CreateInstance(Type t) { var o = (ScriptableObject)Activator.CreateInstance(t, true); o.name = ""; return o; }
	}

	public class YieldInstruction { }
	public class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
	public class WaitForEndOfFrame : YieldInstruction { }
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator root;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal int wait; // 0 next frame, 1 seconds, 2 end of frame
		internal double until;
		internal int frame, serial;
		internal bool done;
	}

	public static class Resources
	{
		internal static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();
		/// <summary>
		/// Only paths added to registered are found; unlike Unity, nothing is read from Resources
		/// folders, and any other path gives null.
		/// </summary>
		public static Object Load(string path) { registered.TryGetValue(path, out Object o); return o == null ? null : o; }
	}
}
