// Stand-in for UnityEngine's GameObject (Unity engine is not available here): a node of the object tree holding
// components (its transform is always a RectTransform); activation runs Awake/OnEnable/OnDisable as Unity does.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		readonly RectTransform rectTransform;
		bool activeFlag = true;
		// True on the root of a tree that is not in the scene: a prefab template or a clone being built.
		internal bool outside;
		internal bool dontDestroyOnLoad;

		public int layer;
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, false) { }
		public GameObject(string name, params Type[] components) : this(name, false)
		{
			foreach (Type t in components) AddComponent(t);
		}
		internal GameObject(string name, bool outside)
		{
			this.name = name;
			this.outside = outside;
			rectTransform = new RectTransform();
			rectTransform.owner = this;
			components.Add(rectTransform);
			if (!outside) EngineLoop.roots.Add(this);
		}

		public Transform transform { get { return rectTransform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return activeFlag; } }
		public bool activeInHierarchy { get { return !destroyed && activeFlag && (rectTransform.parentRef != null ? rectTransform.parentRef.gameObject.activeInHierarchy : !outside); } }
		// Active ignoring whether the tree is in the scene (prefab templates answer GetComponentInChildren like Unity's assets).
		internal bool activeChain { get { return activeFlag && (rectTransform.parentRef == null || rectTransform.parentRef.gameObject.activeChain); } }

		public void SetActive(bool value)
		{
			if (activeFlag == value || destroyed) return;
			bool was = activeInHierarchy;
			activeFlag = value;
			Lifecycle.ActivationChanged(this, was);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			if (typeof(Transform).IsAssignableFrom(type)) return rectTransform;
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type t in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
					if (t != null && GetComponent(t) == null) AddComponent(t);
			Component c = (Component)Activator.CreateInstance(type, true);
			c.owner = this;
			components.Add(c);
			if (activeInHierarchy && c is Behaviour b) Lifecycle.Wake(b);
			return c;
		}
		// Used by the prefab builder and Instantiate: no messages (the tree is not in the scene yet).
		internal Component AddComponentQuiet(Type type)
		{
			if (typeof(Transform).IsAssignableFrom(type)) return rectTransform;
			Component c = (Component)Activator.CreateInstance(type, true);
			c.owner = this;
			components.Add(c);
			return c;
		}
		internal void RemoveComponent(Component c)
		{
			if (c is Behaviour b) Lifecycle.Retire(b);
			EngineLoop.RemoveRef(components, c);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in components) if (!c.destroyed && c is T t) list.Add(t);
			return list.ToArray();
		}
		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive)
		{
			if (!includeInactive && !activeChain) return default(T);
			T own = GetComponent<T>();
			if (own != null) return own;
			foreach (Transform child in rectTransform.children.ToArray())
			{
				T found = child.gameObject.GetComponentInChildren<T>(includeInactive);
				if (found != null) return found;
			}
			return default(T);
		}
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> list = new List<T>();
			CollectInChildren(list, includeInactive);
			return list.ToArray();
		}
		void CollectInChildren<T>(List<T> list, bool includeInactive)
		{
			if (!includeInactive && !activeChain) return;
			list.AddRange(GetComponents<T>());
			foreach (Transform child in rectTransform.children.ToArray()) child.gameObject.CollectInChildren(list, includeInactive);
		}

		// Name, or a path "A/B/C" (a leading "/" anchors it at a root); active objects only.
		public static GameObject Find(string name)
		{
			string[] parts = name.TrimStart('/').Split('/');
			foreach (GameObject go in EngineLoop.AllSceneObjects())
			{
				if (!go.activeInHierarchy || go.name != parts[parts.Length - 1]) continue;
				Transform t = go.transform;
				bool ok = true;
				for (int i = parts.Length - 2; i >= 0 && ok; i--)
				{
					t = t.parentRef;
					ok = t != null && t.name == parts[i];
				}
				if (ok && name.StartsWith("/") && t.parentRef != null) ok = false;
				if (ok) return go;
			}
			return null;
		}

		public static GameObject CreatePrimitive(PrimitiveType type)
		{
			GameObject go = new GameObject(type.ToString());
			go.AddComponent<MeshFilter>().mesh = new Mesh { name = type.ToString() };
			go.AddComponent<MeshRenderer>().material = new Material(Shader.Find("Standard"));
			if (type == PrimitiveType.Sphere) go.AddComponent<SphereCollider>();
			else if (type == PrimitiveType.Cylinder || type == PrimitiveType.Capsule) go.AddComponent<CapsuleCollider>();
			else go.AddComponent<BoxCollider>();
			return go;
		}

		internal override void DestroyNow()
		{
			if (destroyed) return;
			if (outside && rectTransform.parentRef == null && Resources.IsTemplate(this)) { Debug.LogError("Destroying assets is not permitted to avoid data loss."); return; }
			Lifecycle.DestroyTree(this);
		}
	}
}
