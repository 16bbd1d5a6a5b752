// Stand-in for UnityEngine.UI's mesh effects BaseMeshEffect, Shadow and Outline (Unity engine is not available here):
// nothing is drawn, so an effect only holds its settings; ModifyMesh receives an empty VertexHelper.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class VertexHelper
	{
		public int currentVertCount { get { return 0; } }
	}

	public abstract class BaseMeshEffect : UIBehaviour
	{
		public Graphic graphic { get { return GetComponent<Graphic>(); } }

		public virtual void ModifyMesh(VertexHelper vh) { }
	}

	public class Shadow : BaseMeshEffect
	{
		public Color effectColor { get; set; } = new Color(0f, 0f, 0f, 0.5f);
		public Vector2 effectDistance { get; set; } = new Vector2(1f, -1f);
		public bool useGraphicAlpha { get; set; } = true;
	}

	public class Outline : Shadow
	{
	}
}
