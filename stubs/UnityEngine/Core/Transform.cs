// Stand-in for UnityEngine's Transform and RectTransform (Unity engine is not available here): the parent/child
// tree with sibling order, local/world position, rotation and scale, and the RectTransform layout values.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform parentRef;
		internal readonly List<Transform> children = new List<Transform>();
		internal Vector3 localPos;
		Quaternion localRot = new Quaternion(0f, 0f, 0f, 1f);
		Vector3 localScl = new Vector3(1f, 1f, 1f);

		internal Transform() { }

		public Transform parent { get { return parentRef; } set { SetParent(value); } }
		public Transform root { get { Transform t = this; while (t.parentRef != null) t = t.parentRef; return t; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index)
		{
			if (index < 0 || index >= children.Count) throw new UnityException("Transform child out of bounds");
			return children[index];
		}
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		// A child name, or a relative path "a/b"; inactive children are found too.
		public Transform Find(string n)
		{
			Transform t = this;
			foreach (string part in n.Split('/'))
			{
				Transform next = null;
				foreach (Transform c in t.children) if (c.name == part) { next = c; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}
		internal bool IsChildOf(Transform p) { for (Transform t = this; t != null; t = t.parentRef) if (t == p) return true; return false; }

		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == parentRef) return;
			GameObject go = gameObject;
			if (p != null && p.IsChildOf(this)) { Debug.LogError("Cannot make an object its own descendant."); return; }
			if (go.outside && parentRef == null && Resources.IsTemplate(go)) { Debug.LogError("Setting the parent of a transform which resides in a Prefab Asset is disabled to prevent data corruption (GameObject: '" + go.name + "')."); return; }
			Vector3 wp = position, ws = lossyScale; Quaternion wr = rotation;
			bool was = go.activeInHierarchy;
			if (parentRef != null) EngineLoop.RemoveRef(parentRef.children, this);
			else EngineLoop.RemoveRef(EngineLoop.roots, go);
			parentRef = p;
			if (p != null) p.children.Add(this);
			else { go.outside = false; EngineLoop.roots.Add(go); }
			go.dontDestroyOnLoad = false;
			if (worldPositionStays)
			{
				rotation = wr;
				Vector3 ps = p != null ? p.lossyScale : new Vector3(1f, 1f, 1f);
				localScale = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
				position = wp;
			}
			Lifecycle.ActivationChanged(go, was);
		}
		static float Div(float a, float b) { return Math.Abs(b) < 1e-12f ? a : a / b; }

		public int GetSiblingIndex() { return parentRef != null ? parentRef.children.FindIndex(x => ReferenceEquals(x, this)) : EngineLoop.roots.FindIndex(x => ReferenceEquals(x, gameObject)); }
		public void SetSiblingIndex(int index)
		{
			if (parentRef == null)
			{
				List<GameObject> roots = EngineLoop.roots;
				if (!EngineLoop.RemoveRef(roots, gameObject)) return;
				roots.Insert(Math.Max(0, Math.Min(index, roots.Count)), gameObject);
				return;
			}
			List<Transform> list = parentRef.children;
			EngineLoop.RemoveRef(list, this);
			list.Insert(Math.Max(0, Math.Min(index, list.Count)), this);
		}
		public void SetAsFirstSibling() { SetSiblingIndex(0); }
		public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

		public virtual Vector3 localPosition { get { return localPos; } set { localPos = value; } }
		public Quaternion localRotation { get { return localRot; } set { localRot = QMath.Normalize(value); } }
		public Vector3 localScale { get { return localScl; } set { localScl = value; } }
		public Vector3 localEulerAngles { get { return QMath.ToEuler(localRot); } set { localRot = QMath.FromEuler(value); } }

		public Quaternion rotation
		{
			get { return parentRef == null ? localRot : QMath.Mul(parentRef.rotation, localRot); }
			set { localRotation = parentRef == null ? value : QMath.Mul(QMath.Inverse(parentRef.rotation), value); }
		}
		public Vector3 eulerAngles { get { return QMath.ToEuler(rotation); } set { rotation = QMath.FromEuler(value); } }
		internal Vector3 lossyScale { get { return parentRef == null ? localScl : Vector3.Scale(parentRef.lossyScale, localScl); } }
		public Vector3 position
		{
			get { return parentRef == null ? localPosition : parentRef.TransformPoint(localPosition); }
			set { localPosition = parentRef == null ? value : parentRef.InverseTransformPoint(value); }
		}
		internal Vector3 TransformPoint(Vector3 p) { return QMath.Rotate(rotation, Vector3.Scale(lossyScale, p)) + position; }
		internal Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 q = QMath.Rotate(QMath.Inverse(rotation), p - position), s = lossyScale;
			return new Vector3(Div(q.x, s.x), Div(q.y, s.y), Div(q.z, s.z));
		}

		public void Rotate(Vector3 eulers) { localRotation = QMath.Mul(localRot, QMath.FromEuler(eulers)); }
		public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }
		public void Rotate(Vector3 axis, float angle) { localRotation = QMath.Mul(localRot, QMath.AngleAxis(angle, axis)); }
	}

	public sealed class RectTransform : Transform
	{
		Vector2 anchoredPos = new Vector2(0f, 0f);
		public Vector2 sizeDelta = new Vector2(100f, 100f);
		public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
		public Vector2 anchorMax = new Vector2(0.5f, 0.5f);
		public Vector2 pivot = new Vector2(0.5f, 0.5f);

		internal RectTransform() { }

		public Vector2 anchoredPosition { get { return anchoredPos; } set { anchoredPos = value; } }

		// The point of the parent's rect the anchors put this pivot at (parent-local coordinates).
		Vector2 AnchorReference()
		{
			RectTransform p = parentRef as RectTransform;
			if (p == null) return new Vector2(0f, 0f);
			Rect pr = p.rect;
			return new Vector2(pr.x + pr.width * (anchorMin.x + (anchorMax.x - anchorMin.x) * pivot.x),
				pr.y + pr.height * (anchorMin.y + (anchorMax.y - anchorMin.y) * pivot.y));
		}
		public override Vector3 localPosition
		{
			get { Vector2 r = AnchorReference(); return new Vector3(r.x + anchoredPos.x, r.y + anchoredPos.y, localPos.z); }
			set { Vector2 r = AnchorReference(); anchoredPos = new Vector2(value.x - r.x, value.y - r.y); localPos.z = value.z; }
		}
		public Rect rect
		{
			get
			{
				RectTransform p = parentRef as RectTransform;
				float w = sizeDelta.x, h = sizeDelta.y;
				if (p != null) { Rect pr = p.rect; w += pr.width * (anchorMax.x - anchorMin.x); h += pr.height * (anchorMax.y - anchorMin.y); }
				return new Rect(-pivot.x * w, -pivot.y * h, w, h);
			}
		}
		public Vector2 offsetMin
		{
			get { return new Vector2(anchoredPos.x - sizeDelta.x * pivot.x, anchoredPos.y - sizeDelta.y * pivot.y); }
			set
			{
				Vector2 change = value - offsetMin;
				sizeDelta = sizeDelta - change;
				anchoredPos = anchoredPos + new Vector2(change.x * (1f - pivot.x), change.y * (1f - pivot.y));
			}
		}
		public Vector2 offsetMax
		{
			get { return new Vector2(anchoredPos.x + sizeDelta.x * (1f - pivot.x), anchoredPos.y + sizeDelta.y * (1f - pivot.y)); }
			set
			{
				Vector2 change = value - offsetMax;
				sizeDelta = sizeDelta + change;
				anchoredPos = anchoredPos + new Vector2(change.x * pivot.x, change.y * pivot.y);
			}
		}
	}

	// Quaternion arithmetic on the raw components (Unity's conventions: Euler order Z, X, Y; degrees).
	static class QMath
	{
		const float Deg = (float)(Math.PI / 180.0);
		public static Quaternion Mul(Quaternion a, Quaternion b)
		{
			return new Quaternion(a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y, a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
				a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x, a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}
		public static Quaternion Inverse(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }
		public static Quaternion Normalize(Quaternion q)
		{
			float m = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
			return m < 1e-9f ? new Quaternion(0f, 0f, 0f, 1f) : new Quaternion(q.x / m, q.y / m, q.z / m, q.w / m);
		}
		public static Vector3 Rotate(Quaternion q, Vector3 v)
		{
			Quaternion r = Mul(Mul(q, new Quaternion(v.x, v.y, v.z, 0f)), Inverse(q));
			return new Vector3(r.x, r.y, r.z);
		}
		public static Quaternion AngleAxis(float angle, Vector3 axis)
		{
			Vector3 n = axis.normalized;
			float s = (float)Math.Sin(angle * Deg / 2), c = (float)Math.Cos(angle * Deg / 2);
			return new Quaternion(n.x * s, n.y * s, n.z * s, c);
		}
		public static Quaternion FromEuler(Vector3 e)
		{
			return Mul(Mul(AngleAxis(e.y, new Vector3(0f, 1f, 0f)), AngleAxis(e.x, new Vector3(1f, 0f, 0f))), AngleAxis(e.z, new Vector3(0f, 0f, 1f)));
		}
		public static Vector3 ToEuler(Quaternion q)
		{
			double sinX = 2.0 * (q.w * q.x - q.y * q.z);
			double x = Math.Abs(sinX) >= 1 ? Math.PI / 2 * Math.Sign(sinX) : Math.Asin(sinX);
			double y = Math.Atan2(2.0 * (q.w * q.y + q.x * q.z), 1 - 2.0 * (q.x * q.x + q.y * q.y));
			double z = Math.Atan2(2.0 * (q.w * q.z + q.x * q.y), 1 - 2.0 * (q.x * q.x + q.z * q.z));
			return new Vector3(Wrap(x), Wrap(y), Wrap(z));
		}
		static float Wrap(double rad) { float d = (float)(rad / Deg) % 360f; if (d < 0) d += 360f; return (float)Math.Round(d, 4) % 360f; }
	}
}
