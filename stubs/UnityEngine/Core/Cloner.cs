// Stand-in for the cloning behind Unity's Object.Instantiate (Unity engine is not available here): copies a GameObject
// tree with its components' fields (references inside the tree remapped to the copies), then activates it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	static class Cloner
	{
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<Type, List<FieldInfo>> fieldCache = new Dictionary<Type, List<FieldInfo>>();

		// Returns the copy of original (a GameObject or one of its components).
		internal static Object Clone(GameObject source, Object original, Transform parent)
		{
			var map = new Dictionary<Object, Object>();
			var pairs = new List<KeyValuePair<Component, Component>>();
			GameObject copy = CopyNode(source, null, map, pairs);
			foreach (var p in pairs) CopyFields(p.Key, p.Value, map);
			if (parent != null) copy.transform.SetParent(parent, false);
			else
			{
				copy.outside = false;
				EngineLoop.roots.Add(copy);
				Lifecycle.ActivationChanged(copy, false);
			}
			return map[original];
		}

		static GameObject CopyNode(GameObject src, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject go = new GameObject(src.name, true);
			if (parent != null) { go.outside = false; go.transform.parentRef = parent; parent.children.Add(go.transform); }
			if (!src.activeSelf) go.SetActive(false);
			go.layer = src.layer;
			go.tag = src.tag;
			map[src] = go;
			RectTransform s = (RectTransform)src.transform, d = (RectTransform)go.transform;
			map[s] = d;
			d.anchorMin = s.anchorMin; d.anchorMax = s.anchorMax; d.pivot = s.pivot; d.sizeDelta = s.sizeDelta;
			d.anchoredPosition = s.anchoredPosition;
			d.localPos.z = s.localPos.z;
			d.localRotation = s.localRotation; d.localScale = s.localScale;
			foreach (Component c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component n = go.AddComponentQuiet(c.GetType());
				if (c is Behaviour cb) ((Behaviour)n).enabled = cb.enabled;
				map[c] = n;
				pairs.Add(new KeyValuePair<Component, Component>(c, n));
			}
			foreach (Transform child in src.transform.children) CopyNode(child.gameObject, go.transform, map, pairs);
			return go;
		}

		// Fields declared below Component/Behaviour/MonoBehaviour, public and private.
		static List<FieldInfo> FieldsOf(Type type)
		{
			lock (fieldCache)
			{
				if (fieldCache.TryGetValue(type, out var list)) return list;
				list = new List<FieldInfo>();
				for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(Fields))
						if (!typeof(Delegate).IsAssignableFrom(f.FieldType) && !f.IsLiteral) list.Add(f);
				fieldCache[type] = list;
				return list;
			}
		}

		static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo f in FieldsOf(src.GetType()))
			{
				object v = f.GetValue(src);
				if (typeof(Events.UnityEventBase).IsAssignableFrom(f.FieldType))
				{
					Type et = v != null ? v.GetType() : f.FieldType;
					if (!et.IsAbstract) f.SetValue(dst, Activator.CreateInstance(et, true));
					continue;
				}
				// Other collections (dictionaries, sets, queues) are not copied, as Unity does not serialize them:
				// the copy keeps what its constructor made instead of sharing the original's.
				if (v is IEnumerable && !(v is Object) && !(v is string) && !(v is Array) && !IsList(v.GetType())) continue;
				f.SetValue(dst, Remap(v, map));
			}
		}

		static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

		static object Remap(object v, Dictionary<Object, Object> map)
		{
			if (v == null) return null;
			if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
			if (v is Array a)
			{
				Array r = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) r.SetValue(Remap(a.GetValue(i), map), i);
				return r;
			}
			Type t = v.GetType();
			if (IsList(t))
			{
				IList r = (IList)Activator.CreateInstance(t);
				foreach (object item in (IList)v) r.Add(Remap(item, map));
				return r;
			}
			return v;
		}
	}
}
