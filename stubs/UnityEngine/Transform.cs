// Stand-in for Unity's Transform hierarchy, RectTransform, Space and RectTransformUtility.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum Space { World, Self }

	public class Transform : Component, IEnumerable
	{
		internal Vector3 lp, ls = Vector3.one;
		internal Quaternion lr = Quaternion.identity;
		internal Transform parentTr;
		internal List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get { return lp; } set { lp = value; } }
		public Quaternion localRotation { get { return lr; } set { lr = Quaternion.Normalize(value); } }
		public Vector3 localScale { get { return ls; } set { ls = value; } }
		public Vector3 localEulerAngles { get { return lr.eulerAngles; } set { lr = Quaternion.Euler(value); } }
		public Vector3 position
		{
			get { return parentTr == null ? lp : parentTr.TransformPoint(lp); }
			set { lp = parentTr == null ? value : parentTr.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return parentTr == null ? lr : parentTr.rotation * lr; }
			set { lr = Quaternion.Normalize(parentTr == null ? value : Quaternion.Inverse(parentTr.rotation) * value); }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 lossyScale => parentTr == null ? ls : Vector3.Scale(parentTr.lossyScale, ls);
		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
		public Vector3 right { get { return rotation * Vector3.right; } set { rotation = Quaternion.FromToRotation(Vector3.right, value); } }
		public Vector3 up { get { return rotation * Vector3.up; } set { rotation = Quaternion.FromToRotation(Vector3.up, value); } }

		public Transform parent { get { return parentTr; } set { SetParent(value, true); } }
		public Transform root { get { Transform t = this; while (t.parentTr != null) t = t.parentTr; return t; } }
		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];
		/// <summary>
		/// Enumerates a copy of the child list, so children added or removed during a foreach don't
		/// change what it visits; Unity's enumerator reads the live list by index, so removing a
		/// child there skips the next one.
		/// </summary>
		public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
		public bool IsChildOf(Transform p) { for (Transform t = this; t != null; t = t.parentTr) if (t == p) return true; return false; }

		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				Transform next = null;
				foreach (Transform c in t.children) if (c.go.name == part) { next = c; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}

		public void SetParent(Transform p) => SetParent(p, true);
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == parentTr || (p != null && p.IsChildOf(this))) return;
			Vector3 wp = position, ws = lossyScale;
			Quaternion wr = rotation;
			parentTr?.children.Remove(this);
			parentTr = p;
			p?.children.Add(this);
			if (worldPositionStays)
			{
				position = wp;
				rotation = wr;
				Vector3 s = p == null ? Vector3.one : p.lossyScale;
				ls = new Vector3(Div(ws.x, s.x), Div(ws.y, s.y), Div(ws.z, s.z));
			}
			if (p != null && p.go.asset) Engine.MarkAsset(go);
			Engine.Refresh(go);
		}
		static float Div(float a, float b) => b == 0 ? 0 : a / b;

		public Vector3 TransformPoint(Vector3 p)
		{
			p = lr * Vector3.Scale(ls, p) + lp;
			return parentTr == null ? p : parentTr.TransformPoint(p);
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			if (parentTr != null) p = parentTr.InverseTransformPoint(p);
			p = Quaternion.Inverse(lr) * (p - lp);
			return new Vector3(Div(p.x, ls.x), Div(p.y, ls.y), Div(p.z, ls.z));
		}
		public Vector3 TransformDirection(Vector3 d) => rotation * d;
		public Vector3 InverseTransformDirection(Vector3 d) => Quaternion.Inverse(rotation) * d;

		public void Rotate(Vector3 eulers) => localRotation = lr * Quaternion.Euler(eulers);
		public void Rotate(Vector3 axis, float angle) => Rotate(axis, angle, Space.Self);
		public void Rotate(Vector3 axis, float angle, Space relativeTo) { rotation = Quaternion.AngleAxis(angle, relativeTo == Space.Self ? TransformDirection(axis) : axis) * rotation; }
		// The old (obsolete) overload: world axis, angle in radians, as Unity's RotateAroundInternal.
		public void RotateAround(Vector3 axis, float angle) { rotation = Quaternion.AngleAxis(angle * Mathf.Rad2Deg, axis) * rotation; }

		public void LookAt(Transform target) => LookAt(target.position, Vector3.up);
		public void LookAt(Vector3 worldPosition) => LookAt(worldPosition, Vector3.up);
		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			Vector3 d = worldPosition - position;
			if (d.sqrMagnitude > 1e-12f) rotation = Quaternion.LookRotation(d, worldUp);
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 anchorMin = new Vector2(0.5f, 0.5f), anchorMax = new Vector2(0.5f, 0.5f), pivot = new Vector2(0.5f, 0.5f);
		public Vector2 sizeDelta = new Vector2(100, 100);

		public Rect rect
		{
			get
			{
				Vector2 size = sizeDelta;
				if (parentTr is RectTransform p) size += Vector2.Scale(p.rect.size, anchorMax - anchorMin);
				return new Rect(-pivot.x * size.x, -pivot.y * size.y, size.x, size.y);
			}
		}
		Vector2 AnchorReference()
		{
			if (!(parentTr is RectTransform p)) return Vector2.zero;
			Rect pr = p.rect;
			Vector2 a = anchorMin + Vector2.Scale(anchorMax - anchorMin, pivot);
			return pr.min + Vector2.Scale(pr.size, a);
		}
		public Vector2 anchoredPosition
		{
			get { return (Vector2)lp - AnchorReference(); }
			set { Vector2 r = AnchorReference() + value; lp = new Vector3(r.x, r.y, lp.z); }
		}
	}

	// Screen-space-overlay canvases: screen points are world points (no camera given, as the scripts call it).
	public static class RectTransformUtility
	{
		public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint) => cam == null ? (Vector2)worldPoint : (Vector2)cam.WorldToScreenPoint(worldPoint);
		public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
		{
			localPoint = rect.InverseTransformPoint(new Vector3(screenPoint.x, screenPoint.y, rect.position.z));
			return true;
		}
	}
}
