/*
 * Static helpers for platforms: rotating a point around a pivot, and a coroutine that moves camera
 * focus and vehicle control.
 */
using UnityEngine;
using System.Collections;

public class PlatformUtils
{
	/// <summary>
	/// Rotates the offset from pivot by Euler angles. For example, point (0,0,1), pivot at the
	/// origin and angles (0,90,0) give (1,0,0).
	/// </summary>
	public static Vector3 RotatePointAroundPivot (Vector3 point, Vector3 pivot, Vector3 angles)
	{
		Vector3 dir = point - pivot;
		dir = Quaternion.Euler (angles) * dir;
		point = dir + pivot;
		return point;
	}

	/// <summary>
	/// Coroutine. It either hands control to the trigger area's car, or drops vehicle control and
	/// points the camera at pCameraFocusPoint.
	/// </summary>
	public static IEnumerator SetCamera (CameraFocusPoint pCameraFocusPoint, CameraFocusTriggerArea pCameraFocusArea = null)
	{
		// Car branch: deselect the current vehicle and deactivate all vehicles, then focus the
		// area's car with no focus point. It then shows that car's GUI and activates and selects
		// it.
		if (pCameraFocusArea != null && pCameraFocusArea.activateCar && pCameraFocusArea.currentCar != null) {
			Singleton<CameraController>.Instance.currentFocusVehicle.OnVehicleDeSelect ();
			Singleton<VehicleController>.Instance.SetActiveAll (false);
			Singleton<CameraController>.Instance.currentFocusVehicle = pCameraFocusArea.currentCar;
			Singleton<CameraController>.Instance.cameraFocusPoint = null;
			Singleton<GameGUIController>.Instance.SetGUI (Singleton<CameraController>.Instance.currentFocusVehicle.vehicleGUI, true);
			Singleton<CameraController>.Instance.currentFocusVehicle.isActivated = true;
			Singleton<CameraController>.Instance.currentFocusVehicle.OnVehicleSelect ();

			yield break;
		}
		
		Singleton<GameGUIController>.Instance.SetGUI (null, true);
		// Needs a current focus vehicle, which stays deactivated while the camera looks at the
		// point.
		Singleton<CameraController>.Instance.currentFocusVehicle.isActivated = false;
		Singleton<CameraController>.Instance.cameraFocusPoint = pCameraFocusPoint;
		
		yield return null;
	}
}
