// Stand-in for Unity's Instantiate: deep-clones a GameObject tree, re-pointing references inside the tree at the clones.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Cloner
	{
		static readonly Assembly engineAssembly = typeof(Object).Assembly;
		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

		internal static Object Clone(Object original)
		{
			if (original is null) throw new ArgumentException("The Object you want to instantiate is null.");
			var map = new Dictionary<Object, Object>();
			GameObject src = original as GameObject ?? (original as Component)?.go;
			if (src == null)
			{
				var copy = (Object)RuntimeHelpers.GetUninitializedObject(original.GetType());
				original.GetType().GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null)?.Invoke(copy, null);
				CopyFields(original, copy, map, 0, typeof(Object));
				copy.name = original.name + "(Clone)";
				return copy;
			}
			GameObject root = CloneTree(src, map);
			foreach (var kv in map)
				if (kv.Key is Component c && !(c is Transform)) CopyFields(c, kv.Value, map, 0, typeof(Component));
			root.name = src.name + "(Clone)";
			root.tr.position = src.tr.position;
			root.tr.rotation = src.tr.rotation;
			Engine.Wake(root);
			return original is GameObject ? root : map[original];
		}

		static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
		{
			var g = new GameObject(src.name, src.tr is RectTransform) { tag = src.tag, layer = src.layer };
			g.activeField = src.activeField;
			map[src] = g;
			map[src.tr] = g.tr;
			Transform t = g.tr, s = src.tr;
			t.lp = s.lp; t.lr = s.lr; t.ls = s.ls;
			if (s is RectTransform rs && t is RectTransform rd)
			{
				rd.anchorMin = rs.anchorMin; rd.anchorMax = rs.anchorMax; rd.pivot = rs.pivot; rd.sizeDelta = rs.sizeDelta;
			}
			foreach (Component c in src.comps)
			{
				if (c is Transform || c.destroyed) continue;
				Component k = Engine.AddComponent(g, c.GetType(), false);
				if (k is Behaviour kb) kb.enabledField = ((Behaviour)c).enabledField;
				map[c] = k;
			}
			foreach (Transform child in s.children)
			{
				GameObject kg = CloneTree(child.go, map);
				kg.tr.parentTr = t;
				t.children.Add(kg.tr);
			}
			return g;
		}

		// Game scripts copy what Unity serializes (public or [SerializeField], not [NonSerialized]); stand-in types copy every field.
		static FieldInfo[] Fields(Type t)
		{
			if (fieldCache.TryGetValue(t, out FieldInfo[] f)) return f;
			var l = new List<FieldInfo>();
			bool engine = t.Assembly == engineAssembly;
			foreach (FieldInfo fi in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				if (engine) { l.Add(fi); continue; }
				if (fi.IsNotSerialized || fi.IsInitOnly || typeof(Delegate).IsAssignableFrom(fi.FieldType)) continue;
				if (fi.IsPublic || fi.IsDefined(typeof(SerializeField), false)) l.Add(fi);
			}
			return fieldCache[t] = l.ToArray();
		}

		static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth, Type stop)
		{
			for (Type t = src.GetType(); t != null && t != stop && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in Fields(t)) f.SetValue(dst, Remap(f.GetValue(src), map, depth));
		}

		static object Remap(object v, Dictionary<Object, Object> map, int depth)
		{
			if (v == null || v is string || v is Delegate) return v;
			if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
			Type t = v.GetType();
			if (t.IsValueType || depth > 8) return v;
			if (v is Array a)
			{
				var r = (Array)a.Clone();
				if (!t.GetElementType().IsValueType) for (int i = 0; i < r.Length; i++) r.SetValue(Remap(a.GetValue(i), map, depth + 1), i);
				return r;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var r = (IList)Activator.CreateInstance(t);
				foreach (object x in (IList)v) r.Add(Remap(x, map, depth + 1));
				return r;
			}
			string ns = t.Namespace ?? "";
			if ((t.IsSerializable || t.Assembly == engineAssembly) && !ns.StartsWith("System"))
			{
				object copy = RuntimeHelpers.GetUninitializedObject(t);
				// Every field of a nested serializable object is copied, private ones without
				// SerializeField too, whereas Unity applies its serialization rules at every
				// level.
				for (Type b = t; b != null && b != typeof(object); b = b.BaseType)
					foreach (FieldInfo f in b.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
						f.SetValue(copy, Remap(f.GetValue(v), map, depth + 1));
				return copy;
			}
			// Any other reference type, such as a Dictionary, comes back as the same instance, so
			// a public field of that type is shared by original and clone; Unity does not
			// serialize such fields, so its clone keeps what its own field initializer made.
			return v;
		}
	}
}
