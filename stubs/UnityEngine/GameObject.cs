// Stand-in for Unity's GameObject: components, activation, tags, layers, Find and SendMessage.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class GameObject : Object
	{
		internal Transform tr;
		internal readonly List<Component> comps = new List<Component>();
		internal bool activeField = true, asset, ddol, dying;
		string tagField = "Untagged";

		public GameObject(string name) : this(name, false) { }
		public GameObject(string name, params Type[] components) : this(name, Array.IndexOf(components, typeof(RectTransform)) >= 0)
		{
			foreach (Type t in components) if (t != typeof(RectTransform) && t != typeof(Transform)) AddComponent(t);
		}
		internal GameObject(string name, bool rect)
		{
			this.name = name;
			tr = rect ? new RectTransform() : new Transform();
			tr.go = this;
			comps.Add(tr);
			Engine.objects.Add(this);
		}

		public Transform transform => tr;
		public GameObject gameObject => this;
		public int layer { get; set; }
		/// <summary>
		/// Any string is accepted as a tag in this stub, while Unity throws for a tag that is not
		/// defined in the Tag Manager.
		/// </summary>
		public string tag { get { return tagField; } set { tagField = value ?? "Untagged"; } }
		public bool activeSelf => activeField;
		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = tr; t != null; t = t.parentTr) if (!t.go.activeField || t.go.dying) return false;
				return !destroyed;
			}
		}

		public void SetActive(bool value)
		{
			if (activeField == value || destroyed) return;
			activeField = value;
			Engine.Refresh(this);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type)
		{
			if (type == typeof(Transform)) return tr;
			if (type == typeof(RectTransform) || type.Namespace == "UnityEngine.UI" || type.Name == "Canvas") MakeRect();
			if (type == typeof(RectTransform)) return tr;
			return Engine.AddComponent(this, type, true);
		}

		internal void MakeRect()
		{
			if (tr is RectTransform) return;
			var r = new RectTransform { go = this, lp = tr.lp, lr = tr.lr, ls = tr.ls, parentTr = tr.parentTr, children = tr.children };
			foreach (Transform c in r.children) c.parentTr = r;
			if (r.parentTr != null) r.parentTr.children[r.parentTr.children.IndexOf(tr)] = r;
			tr.destroyed = true;
			comps[0] = tr = r;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in comps) if (c is T t && !c.destroyed) return t;
			return default;
		}
		public Component GetComponent(Type type)
		{
			foreach (Component c in comps) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			return null;
		}
		public T[] GetComponents<T>()
		{
			var l = new List<T>();
			foreach (Component c in comps) if (c is T t && !c.destroyed) l.Add(t);
			return l.ToArray();
		}
		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			var l = new List<T>();
			Collect(l, includeInactive, true);
			return l.Count > 0 ? l[0] : default;
		}
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var l = new List<T>();
			Collect(l, includeInactive, false);
			return l.ToArray();
		}
		void Collect<T>(List<T> l, bool includeInactive, bool first)
		{
			if (!includeInactive && !activeInHierarchy) return;
			var stack = new Stack<GameObject>();
			stack.Push(this);
			while (stack.Count > 0)
			{
				GameObject g = stack.Pop();
				foreach (Component c in g.comps) if (c is T t && !c.destroyed) { l.Add(t); if (first) return; }
				for (int i = g.tr.children.Count - 1; i >= 0; i--)
				{
					GameObject k = g.tr.children[i].go;
					if (includeInactive || k.activeField) stack.Push(k);
				}
			}
		}
		public T GetComponentInParent<T>()
		{
			// Inactive objects are searched too in this stub, whereas Unity's GetComponentInParent
			// without includeInactive only returns components on active objects.
			for (Transform t = tr; t != null; t = t.parentTr) { T c = t.go.GetComponent<T>(); if (c != null) return c; }
			return default;
		}
		public T[] GetComponentsInParent<T>(bool includeInactive = false)
		{
			var l = new List<T>();
			for (Transform t = tr; t != null; t = t.parentTr) if (includeInactive || t.go.activeInHierarchy) l.AddRange(t.go.GetComponents<T>());
			return l.ToArray();
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool any = false;
			foreach (Component c in comps.ToArray())
			{
				if (!(c is MonoBehaviour) || c.destroyed) continue;
				MethodInfo m = Engine.FindMessage(c.GetType(), methodName, value);
				if (m == null) continue;
				any = true;
				Engine.Invoke(c, m, m.GetParameters().Length == 1 ? new[] { value } : null);
			}
			if (!any && options == SendMessageOptions.RequireReceiver) Engine.Report("error: SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find(string name)
		{
			if (name.Contains('/'))
			{
				string[] parts = name.TrimStart('/').Split('/', 2);
				foreach (GameObject g in Engine.objects)
					if (g.tr.parentTr == null && g.name == parts[0] && Findable(g))
					{
						Transform t = g.tr.Find(parts[1]);
						if (t != null && t.go.activeInHierarchy) return t.go;
					}
				return null;
			}
			foreach (GameObject g in Engine.objects) if (g.name == name && Findable(g) && g.activeInHierarchy) return g;
			return null;
		}
		static bool Findable(GameObject g) => !g.destroyed && !g.asset;
	}
}
