// Stand-in for UnityEngine's Sprite (Unity engine is not available here): a texture region with a pivot.
namespace UnityEngine
{
	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public Vector2 pivot { get; private set; }
		public float pixelsPerUnit { get; private set; }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return Create(texture, rect, pivot, 100f); }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
		{
			if (texture == null) { Debug.LogError("Sprite.Create: texture is null"); return null; }
			Sprite sprite = new Sprite();
			sprite.texture = texture;
			sprite.rect = rect;
			sprite.pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height); // Unity reports the pivot in pixels
			sprite.pixelsPerUnit = pixelsPerUnit;
			sprite.name = texture.name;
			return sprite;
		}
	}
}
