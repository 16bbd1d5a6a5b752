using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Shows a still planet sphere at the origin, turned 205 degrees and scaled to 1.75.
/// </summary>
public class PlanetRenderer : MonoBehaviour {
	public Canvas mainCanvas;

	// Use this for initialization
	void Start () {
		WorldSphere worldSphere = gameObject.AddComponent<WorldSphere>();
		worldSphere.PopulateWithDefaultValues("Ragnarok");
		worldSphere.Move(new Vector3(0, 0, 0));
		worldSphere.Rotate(new Vector3(0, 205, 0));
		worldSphere.RotationSpeed = 0;
		worldSphere.Resize(1.75f);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
