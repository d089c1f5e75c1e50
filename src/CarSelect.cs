/*
 * Places a selection marker over one vehicle's camera focus point on the canvas each frame, and
 * lets a press on it hand control to that vehicle. LateUpdate shows the marker while the mission
 * asks for car selection, or while the camera in auto mode still focuses the placeholder vehicle,
 * and hides it otherwise. SelectCar deactivates all vehicles, moves camera focus and the GUI
 * config to the followed car, then activates it.
 */
using UnityEngine;
using Zenvavex;

public class CarSelect : MonoBehaviour {
	public VehicleBase followCar;

	public Canvas canvas;

	public GameObject normalButton;

	void LateUpdate () {
		if (MissionManager.Instance.showCarSelects) {
			MakePoint ();
		}else{
			if (CameraController.Instance.autoMode && CameraController.Instance.currentFocusVehicle == VehicleController.Instance.vehicleDummy) {
				MakePoint ();

			}else{
				normalButton.SetActive(false);
			}
		}


	}

	void MakePoint(){
		normalButton.SetActive(true);
		RectTransform rt = GetComponent<RectTransform> ();
		
		RectTransform CanvasRect = canvas.GetComponent<RectTransform> ();
		
		Vector3 ViewportPosition = Camera.main.WorldToViewportPoint (followCar.cameraProperties.cameraFocusPoint.transform.position);
		// A point behind the camera projects mirrored about the centre, so mirroring it back puts the
		// marker on the side the object actually lies.
		if (ViewportPosition.z < 0) {
			ViewportPosition.x = 1f - ViewportPosition.x;
			ViewportPosition.y = 1f - ViewportPosition.y;
		}
		
		
		
		// Viewport coordinates run 0 to 1 from the bottom-left, while canvas local positions are
		// centred; on a 1920-wide canvas, viewport x 0.75 gives 0.75*1920-960 = 480.
		Vector2 WorldObject_ScreenPosition=new Vector2(
			((ViewportPosition.x*CanvasRect.sizeDelta.x)-(CanvasRect.sizeDelta.x*0.5f)),
			((ViewportPosition.y*CanvasRect.sizeDelta.y)-(CanvasRect.sizeDelta.y*0.5f)));
		
		//now you can set the position of the ui element
		WorldObject_ScreenPosition.x = Mathf.Clamp(WorldObject_ScreenPosition.x,-CanvasRect.sizeDelta.x/2+rt.sizeDelta.x/2,CanvasRect.sizeDelta.x/2-rt.sizeDelta.x/2);
		// Both axes are clamped by half the marker's own size so the whole marker stays on the
		// canvas; a 100-wide marker on a 1920 canvas stays within ±910.
		WorldObject_ScreenPosition.y = Mathf.Clamp(WorldObject_ScreenPosition.y,-CanvasRect.sizeDelta.y/2+rt.sizeDelta.y/2,CanvasRect.sizeDelta.y/2-rt.sizeDelta.y/2);
		rt.localPosition=WorldObject_ScreenPosition;
	}

	public void SelectCar(){
		// A press does nothing when this car is already active or the camera is not in auto mode.
		if (followCar.isActivated || !CameraController.Instance.autoMode) {
			return;
		}
		PopUpManager.Instance.CancelMissionAnimation ();
		VehicleController.Instance.SetActiveAll (false);
		CameraController.Instance.cameraFocusPoint = null;
		CameraController.Instance.currentFocusVehicle = followCar;
		GameGUIController.Instance.SetGUI (followCar.vehicleGUI);
		followCar.isActivated = true;
		followCar.OnVehicleSelect();
	}
}
