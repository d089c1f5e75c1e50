/*
 * Shows an edge-of-screen pointer for a mission target while that target lies near or beyond the
 * canvas edge. LateUpdate shows it only when followTransform is among the current mission's
 * targets, matched directly or through a GenericMarkerHelper's targetTransform. MakePoint turns
 * the marker to face its canvas position and projects the target's camera focus point onto the
 * canvas.
 */
using UnityEngine;
using UnityEngine.UI;
using Zenvavex;

public class GenericMarker : MonoBehaviour {
	public Image image;
	public Canvas canvas;

	public Transform followTransform;
	// Use this for initialization
	void Awake () {
		// Runs during Instantiate, before MakeGenericMarker assigns its canvas, so that later
		// assignment is the one kept.
		canvas = GameObject.Find ("#GUI").GetComponent<Canvas>();
	}

	void LateUpdate () {
		
		if (MissionManager.Instance.currentMission == null) {
			return;
		}

		if (MissionManager.Instance.currentMission.targets == null) {
			return;
		}

		if (canvas == null) {
			return;
		}
		bool show = false;
		for (int i = 0; i < MissionManager.Instance.currentMission.targets.Length; i++) {
			GenericMarkerHelper gmh = MissionManager.Instance.currentMission.targets[i].GetComponent<GenericMarkerHelper>();
			if(gmh == null){
				if(MissionManager.Instance.currentMission.targets[i].transform == followTransform){
					show = true;
				}
			}else if(gmh.targetTransform == followTransform)
			{
				show = true;
			}
		}
		if (show) {
			MakePoint();
		}else{
			image.gameObject.SetActive(false);
		}
	}

	void MakePoint ()
	{
		RectTransform rt = GetComponent<RectTransform> ();
		
		RectTransform CanvasRect = canvas.GetComponent<RectTransform> ();

		// The angle uses the current anchored position: (-100, 100) gives atan(-1) = -45 plus 90 =
		// 45 degrees, and positive x adds 180 for the other half-plane.
		float angle = Mathf.Atan(rt.anchoredPosition.y/rt.anchoredPosition.x)*Mathf.Rad2Deg+90;
		if(rt.anchoredPosition.x>0){
			angle+=180;
		}
		rt.localEulerAngles = new Vector3(0,0,angle);
		
		CameraFocusPoint cameraFocusPoint = followTransform.gameObject.GetComponent<CameraFocusPoint>();
		Vector3 ViewportPosition = Camera.main.WorldToViewportPoint (cameraFocusPoint.cameraFocusPoint.position);
		if (ViewportPosition.z < 0) {
			ViewportPosition.x = 1f - ViewportPosition.x;
			ViewportPosition.y = 1f - ViewportPosition.y;
		}
		
		
		
		Vector2 WorldObject_ScreenPosition = new Vector2 (
			((ViewportPosition.x * CanvasRect.sizeDelta.x) - (CanvasRect.sizeDelta.x * 0.5f)),
			((ViewportPosition.y * CanvasRect.sizeDelta.y) - (CanvasRect.sizeDelta.y * 0.5f)));
		
		//now you can set the position of the ui element
		float marginDivisor = 1.50f;
		// The image appears only when the point is within the margin of the edge or past it;
		// dividing by 1.5 gives a margin of two thirds of the marker size, so a 90-wide marker on
		// a 1920 canvas shows once x passes ±900.
		if (WorldObject_ScreenPosition.x<-CanvasRect.sizeDelta.x/2+rt.sizeDelta.x/marginDivisor||WorldObject_ScreenPosition.x>CanvasRect.sizeDelta.x/2-rt.sizeDelta.x/marginDivisor||WorldObject_ScreenPosition.y<-CanvasRect.sizeDelta.y/2+rt.sizeDelta.y/marginDivisor||WorldObject_ScreenPosition.y>CanvasRect.sizeDelta.y/2-rt.sizeDelta.y/marginDivisor) {

			WorldObject_ScreenPosition.x = Mathf.Clamp (WorldObject_ScreenPosition.x, -CanvasRect.sizeDelta.x / 2 + rt.sizeDelta.x / marginDivisor, CanvasRect.sizeDelta.x / 2 - rt.sizeDelta.x / marginDivisor);
			WorldObject_ScreenPosition.y = Mathf.Clamp (WorldObject_ScreenPosition.y, -CanvasRect.sizeDelta.y / 2 + rt.sizeDelta.y / marginDivisor, CanvasRect.sizeDelta.y / 2 - rt.sizeDelta.y / marginDivisor);
			rt.localPosition = WorldObject_ScreenPosition;
			image.gameObject.SetActive(true);
		}else{
			image.gameObject.SetActive(false);
		}
	}
}
