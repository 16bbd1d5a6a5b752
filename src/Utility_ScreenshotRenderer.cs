/*
 * Places a still Mars globe with default values at the origin, scaled 1.5, for rendering stills.
 */
using UnityEngine;

public class Utility_ScreenshotRenderer : MonoBehaviour {

	void Start () {
		WorldSphere renderSphere = gameObject.AddComponent<WorldSphere>();
		renderSphere.PopulateWithDefaultValues("Mars");
		renderSphere.Move(new Vector3(0, 0, 0));
		renderSphere.RotationSpeed = 0;
		renderSphere.Resize(1.5f);
	}

	void Update () {

	}
}
