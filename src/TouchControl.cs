/*
 * Handles taps, drags and zoom on a UI surface to switch between controlling the focused vehicle
 * and free-looking with a dummy vehicle. A tap or one-finger drag toggles between the two.
 * Dragging moves the dummy across the ground, kept inside the MenuBounds circle. While the dummy
 * is focused, the mouse wheel or a two-finger pinch changes its zoom within 15–100 each frame.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DarkTonic.MasterAudio;


public class TouchControl : MonoBehaviour, IDragHandler, IPointerClickHandler, IBeginDragHandler
{
	private float minZoom = 15;
	private float maxZoom = 100;
	private float perspectiveZoomSpeed = 0.5f;

	public void OnPointerClick (PointerEventData eventData)
	{
		// Leaving a real vehicle resets the dummy's zoom to 40 and plays a click.
		if(Singleton<CameraController>.Instance.currentFocusVehicle != Singleton<VehicleController>.Instance.vehicleDummy)
		{
			Singleton<VehicleController>.Instance.vehicleDummy.cameraProperties.cameraZoom = 40;
			MasterAudio.PlaySoundAndForget("click");
		}

		// With no override focus point, the current vehicle is deactivated and deselected and the
		// camera moves to the dummy. Otherwise the override is cleared and the current vehicle is
		// reactivated with its GUI.
		if(Singleton<CameraController>.Instance.cameraFocusPoint == null)
		{
			Singleton<GameGUIController>.Instance.SetGUI(null, true);
			Singleton<CameraController>.Instance.currentFocusVehicle.isActivated = false;
			Singleton<CameraController>.Instance.currentFocusVehicle.OnVehicleDeSelect();
			Singleton<VehicleController>.Instance.SetDummy();
			Singleton<CameraController>.Instance.currentFocusVehicle = Singleton<VehicleController>.Instance.vehicleDummy;
		}
		else
		{
			Singleton<CameraController>.Instance.cameraFocusPoint = null;
			Singleton<CameraController>.Instance.currentFocusVehicle.isActivated = true;
			Singleton<GameGUIController>.Instance.SetGUI(Singleton<CameraController>.Instance.currentFocusVehicle.vehicleGUI, true);
		} 
	}

	public void OnBeginDrag(PointerEventData eventData)
	{
		// Same toggle as a tap, but only for a single touch or the Windows editor's mouse, and
		// without the click sound.
		if(Input.touchCount == 1 || Application.platform == RuntimePlatform.WindowsEditor)
		{
			if(Singleton<CameraController>.Instance.currentFocusVehicle != Singleton<VehicleController>.Instance.vehicleDummy)
			{
				Singleton<VehicleController>.Instance.vehicleDummy.cameraProperties.cameraZoom = 40;
			}
			if(Singleton<CameraController>.Instance.cameraFocusPoint == null)
			{
				Singleton<GameGUIController>.Instance.SetGUI(null, true);
				Singleton<CameraController>.Instance.currentFocusVehicle.isActivated = false;
				Singleton<CameraController>.Instance.currentFocusVehicle.OnVehicleDeSelect();
				Singleton<VehicleController>.Instance.SetDummy();
				Singleton<CameraController>.Instance.currentFocusVehicle = Singleton<VehicleController>.Instance.vehicleDummy;
			}
			else
			{
				Singleton<CameraController>.Instance.cameraFocusPoint = null;
				Singleton<CameraController>.Instance.currentFocusVehicle.isActivated = true;
				Singleton<GameGUIController>.Instance.SetGUI(Singleton<CameraController>.Instance.currentFocusVehicle.vehicleGUI, true);
			}
		}
	}

    public void OnDrag(PointerEventData eventData)
    {	
    	if(Input.touchCount == 1 || Application.platform == RuntimePlatform.WindowsEditor)
		{
			// The pixel delta is scaled by 1/10, mapped onto the ground plane and turned 45° about
			// up to match the camera's diagonal view; subtracting it makes the view follow the
			// finger. E.g. a delta of (10,0) becomes (0.71,0,-0.71), which moves the dummy by
			// (-0.71,0,0.71).
			Vector3 mappedPos = new Vector3(eventData.delta.x, 0, eventData.delta.y ) / 10.0f;
		    mappedPos = Quaternion.AngleAxis(45, Vector3.up) * mappedPos;
		    Singleton<VehicleController>.Instance.vehicleDummy.transform.position -=  mappedPos;

		    //BOUNDS
		    Vector3 dummyPos =  Singleton<VehicleController>.Instance.vehicleDummy.transform.position;
		    // Distance is measured horizontally by flattening the dummy to the bounds' height.
		    dummyPos.y = MenuBounds.Instance.transform.position.y;

		    if(Vector3.Distance(dummyPos, MenuBounds.Instance.transform.position) > Singleton<MenuBounds>.Instance.radius)
		    {
		    	Vector3 toCentre = MenuBounds.Instance.transform.position -  dummyPos;
		    	toCentre = toCentre.normalized;

		    	// Outside the radius, the dummy is placed on the circle's edge in its own
		    	// direction and keeps its height; e.g. with the centre at the origin, radius 10
		    	// and the dummy at (20,5,0), it ends at (10,5,0).
		    	Vector3 setPos =  MenuBounds.Instance.transform.position - (toCentre  * Singleton<MenuBounds>.Instance.radius);
		    	setPos.y = Singleton<VehicleController>.Instance.vehicleDummy.transform.position.y;
		    	Singleton<VehicleController>.Instance.vehicleDummy.transform.position = setPos;
		    }
		}
    }

	private void Update()
	{
		if(Singleton<CameraController>.Instance.currentFocusVehicle == null)return;
		if(Singleton<CameraController>.Instance.currentFocusVehicle != Singleton<VehicleController>.Instance.vehicleDummy)return;

		float scroll = Input.GetAxis("Mouse ScrollWheel");
		if (scroll != 0)//MOUSE
		{
			// Scroll adds scroll × 10 to the zoom, so 0.1 adds 1; a larger zoom pushes the camera
			// farther out along its offset.
			Singleton<CameraController>.Instance.currentFocusVehicle.cameraProperties.cameraZoom += scroll * 20 * perspectiveZoomSpeed;

			float tempZoom = Singleton<CameraController>.Instance.currentFocusVehicle.cameraProperties.cameraZoom;
			tempZoom = Mathf.Clamp(tempZoom, minZoom, maxZoom);
			Singleton<CameraController>.Instance.currentFocusVehicle.cameraProperties.cameraZoom = tempZoom;
		}
		else//PINCH
		{
			if (Input.touchCount == 2) 
			{
				// Store both touches.
				Touch touchZero = Input.GetTouch (0);
				Touch touchOne = Input.GetTouch (1);

				// Find the position in the previous frame of each touch.
				Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
				Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;

				// Find the magnitude of the vector (the distance) between the touches in each frame.
				float prevTouchDeltaMag = (touchZeroPrevPos - touchOnePrevPos).magnitude;
				float touchDeltaMag = (touchZero.position - touchOne.position).magnitude;

				// Find the difference in the distances between each frame.
				float deltaMagnitudeDiff = prevTouchDeltaMag - touchDeltaMag;

				// Fingers moving apart give a negative difference and zoom in; e.g. a distance
				// going from 200 to 220 pixels changes the zoom by -20 × 0.5 = -10.
				Singleton<CameraController>.Instance.currentFocusVehicle.cameraProperties.cameraZoom += deltaMagnitudeDiff * perspectiveZoomSpeed;

				float tempZoom = Singleton<CameraController>.Instance.currentFocusVehicle.cameraProperties.cameraZoom;
				tempZoom = Mathf.Clamp(tempZoom, minZoom, maxZoom);
				Singleton<CameraController>.Instance.currentFocusVehicle.cameraProperties.cameraZoom = tempZoom;
			}
		}
	}
}
