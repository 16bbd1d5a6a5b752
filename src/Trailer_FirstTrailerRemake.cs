/*
 * Shows an animated Mars globe at the origin, turned 245 degrees and slowly spinning, while the
 * orthographic camera zooms out from a tight close-up.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class Trailer_FirstTrailerRemake : MonoBehaviour {
	
	public Camera mainCamera;
	public Light mainLight;
	
	void Start () {
		mainCamera.orthographicSize = 0.35f;
		WorldSphere planetNode = gameObject.AddComponent<WorldSphere>();
		planetNode.Populate("Mars", 0d, 0d, 1.4f, 0d, 0d, 0d, new List<GNSite>());
		planetNode.Move(new Vector3(0, 0, 0));
		planetNode.Rotate(new Vector3(0, 245, 0));
		planetNode.Resize(1.5f);
		planetNode.RotationSpeed = 12f;
		planetNode.shouldAnimate = true;
		planetNode.AnimationSpeed = 1f;
	}

	void Update () {
		// The view widens by 0.019 per second from 0.35 and stops at 1, which takes about 34
		// seconds.
		mainCamera.orthographicSize = Mathf.Min(mainCamera.orthographicSize + Time.deltaTime * 0.019f, 1f);
	}
}
