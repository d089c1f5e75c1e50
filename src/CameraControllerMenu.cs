/*
 * Keeps the camera at followPoint plus cameraOffset scaled by cameraZoom, looking back along the
 * offset: Awake snaps there, then Update eases toward it each frame.
 */
using UnityEngine;

public class CameraControllerMenu : MonoBehaviour {

	public Transform followPoint;

	private Vector3 shouldPosition;
	public Vector3 cameraOffset = new Vector3(-1, 1, -1);
	private Vector3 shouldOffset;
	public float cameraZoom = 1;

	private void Awake(){
		SetCameraPositionDirect(followPoint);
	}

	private void Start () {
		
	}
	
	private void Update () {
		if (followPoint == null){
			return;
		}

		SetCameraPosition(followPoint);
	}

	private void SetCameraPosition(Transform pFollowPoint){
		shouldOffset = cameraOffset;
		shouldPosition = pFollowPoint.transform.position + shouldOffset * cameraZoom;
		// A factor of twice the smoothed frame time moves a fixed share of the remaining gap,
		// about 3.3% per frame at 60 fps, so the camera slows as it closes in.
		transform.position = Vector3.Lerp(transform.position, shouldPosition, Time.smoothDeltaTime * 2f);
		// Looking at the position minus the offset aims along the offset direction, whatever the
		// zoom.
		transform.LookAt(transform.position - shouldOffset);
		
	}
	
	/// <summary>
	/// Snaps with no easing; it throws if pFollowPoint is null, unlike Update.
	/// </summary>
	public void SetCameraPositionDirect(Transform pFollowPoint){
		shouldPosition = pFollowPoint.transform.position + cameraOffset *cameraZoom;
		transform.position = shouldPosition;
		transform.LookAt(transform.position - cameraOffset);
		
	}

}
