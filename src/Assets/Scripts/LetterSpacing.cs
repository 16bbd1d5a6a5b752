using UnityEngine;
using UnityEngine.UI;

// Letter spacing for UI Text (the community "LetterSpacing" mesh effect): spacing is the extra space
// between characters, in hundredths of the font size. Nothing is drawn off-engine, so the effect holds
// the value and leaves the mesh as it is.
public class LetterSpacing : BaseMeshEffect
{
	public float spacing = 0f;

	public override void ModifyMesh(VertexHelper vh)
	{
	}
}
