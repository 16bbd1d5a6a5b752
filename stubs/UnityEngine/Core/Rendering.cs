// Stand-in for UnityEngine's Camera, Light, Renderer, MeshRenderer, MeshFilter, Mesh, colliders and PrimitiveType
// (Unity engine is not available here): plain value holders; nothing is drawn. Camera projects points for the code
// that asks (WorldToViewportPoint, ScreenToWorldPoint).
using System;

namespace UnityEngine
{
	public enum PrimitiveType { Sphere, Capsule, Cylinder, Cube, Plane, Quad }
	public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }
	public enum LightType { Spot, Directional, Point, Area }

	public sealed class Camera : Behaviour
	{
		public bool orthographic;
		public float orthographicSize = 5f;
		public float fieldOfView = 60f;
		public bool allowHDR = true;
		public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public int cullingMask = -1;
		public float depth;

		// The first enabled active camera tagged MainCamera (or named "Main Camera"); else the first camera.
		public static Camera main
		{
			get
			{
				Camera first = null;
				foreach (GameObject go in EngineLoop.AllSceneObjects())
				{
					if (!go.activeInHierarchy) continue;
					Camera c = go.GetComponent<Camera>();
					if (c == null || !c.enabled) continue;
					if (go.tag == "MainCamera" || go.name == "Main Camera") return c;
					if (first == null) first = c;
				}
				return first;
			}
		}

		public float aspect { get { return Screen.height > 0 ? (float)Screen.width / Screen.height : 1f; } }
		float HalfHeight(float distance) { return orthographic ? orthographicSize : (float)Math.Tan(fieldOfView * Math.PI / 360.0) * distance; }

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 d = position - transform.position;
			Vector3 local = QMath.Rotate(QMath.Inverse(transform.rotation), d);
			float h = HalfHeight(local.z);
			if (Math.Abs(h) < 1e-9f) return new Vector3(0.5f, 0.5f, local.z);
			return new Vector3(0.5f + local.x / (2f * h * aspect), 0.5f + local.y / (2f * h), local.z);
		}
		Vector3 ViewportToWorldPoint(Vector3 viewport)
		{
			float h = HalfHeight(viewport.z);
			Vector3 local = new Vector3((viewport.x - 0.5f) * 2f * h * aspect, (viewport.y - 0.5f) * 2f * h, viewport.z);
			return QMath.Rotate(transform.rotation, local) + transform.position;
		}
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return ViewportToWorldPoint(new Vector3(position.x / Math.Max(1, Screen.width), position.y / Math.Max(1, Screen.height), position.z));
		}
	}

	public sealed class Light : Behaviour
	{
		public Color color = new Color(1f, 1f, 1f, 1f);
		public float intensity = 1f;
		public LightType type = LightType.Directional;
	}

	public class Renderer : Component
	{
		Material[] mats = new Material[0];
		public bool enabled = true;
		public Material sharedMaterial { get { return mats.Length > 0 ? mats[0] : null; } set { mats = new[] { value }; } }
		public Material material { get { return sharedMaterial; } set { sharedMaterial = value; } }
		public Material[] materials { get { return (Material[])mats.Clone(); } set { mats = value == null ? new Material[0] : (Material[])value.Clone(); } }
	}

	public sealed class MeshRenderer : Renderer { }

	public sealed class MeshFilter : Component
	{
		public Mesh mesh;
	}

	public sealed class Mesh : Object { }

	public class Collider : Component
	{
		public bool enabled = true;
	}
	public sealed class SphereCollider : Collider { public float radius = 0.5f; public Vector3 center; }
	public sealed class CapsuleCollider : Collider { public float radius = 0.5f, height = 2f; public Vector3 center; }
	public sealed class BoxCollider : Collider { public Vector3 size = new Vector3(1f, 1f, 1f); public Vector3 center; }
}
