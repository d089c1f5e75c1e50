/*
 * Framing data that CameraController reads. Awake defaults the focus to this transform, forces the
 * offset to (-1,1.5,-1) and scales the zoom by 1/1.4, so 40 becomes about 28.6.
 */
using UnityEngine;

public class CameraFocusPoint : MonoBehaviour {

	public Transform cameraFocusPoint;
	public float cameraZoom = 40;
	public Vector3 cameraOffset = new Vector3(-1,1.5f,-1);
	public float angleAdd = 45;
	public bool speedZoom = true;

	float baseZoom;

	[HideInInspector]
	public Rigidbody r;
	public bool overrideZoomClamp = false;
	// Use this for initialization
	public void Awake () {
		if(cameraFocusPoint == null)cameraFocusPoint = transform;

		cameraOffset = new Vector3(-1,1.5f,-1);
		cameraZoom *= (1f/1.4f);
		r = GetComponent<Rigidbody>();

		baseZoom = cameraZoom;
	}

	// Update is called once per frame
	void FixedUpdate () {
		if(speedZoom && r != null)
		{
			// Speed adds one zoom unit per 1.5 of speed, then the result is clamped to 10–40
			// unless overridden; e.g. a base of 28.6 at speed 30 gives 48.6, clamped to 40.
			cameraZoom = baseZoom + r.velocity.magnitude / 1.5f;
			if(!overrideZoomClamp)cameraZoom = Mathf.Clamp(cameraZoom, 10,40);
		}
	}
}
