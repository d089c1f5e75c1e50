/*
 * Each physics step while autoMode is on, moves the camera toward a focus: an override
 * CameraFocusPoint if one is set, otherwise the current vehicle's camera properties. Zoom and
 * offset are smoothed, and a velocity lead and any shake offset are added. When following a
 * vehicle, it raycasts from the camera toward it and calls InitMaterial on each TransparentEntity
 * it hits. Start picks a default vehicle, and Escape toggles pause.
 */
using UnityEngine;using System.Collections;
using PathologicalGames;
using DarkTonic.MasterAudio;

public class CameraController : Singleton<CameraController> {

	public VehicleBase currentFocusVehicle;

	public CameraFocusPoint cameraFocusPoint;

	Vector3 shouldPosition;
	Vector3 shouldOffset;

	public Vector3 cameraOffset = new Vector3(-1,1,-1);
	float shouldZoom = 10;
	public bool autoMode = true;

	public LayerMask layermask;

	void Awake()
	{
	}


	float shakeDuration;
	float shakeFactor;
	Vector3 shakeOffset = Vector3.zero;
	
	public void MakeShake(float pDuration, float pFactor)
	{
		// Stops a running shake, and any other coroutine on this component, so the new shake
		// restarts from zero instead of overlapping.
		StopAllCoroutines();
		
		shakeDuration = pDuration;
		shakeFactor = pFactor;
		shakeOffset = Vector3.zero;
		StartCoroutine(Shake());
	}
	
	IEnumerator Shake() {
		float elapsed = 0f;

		while (elapsed < shakeDuration) {
			elapsed += Time.deltaTime;
			
			float percentComplete = elapsed / shakeDuration;
			// The damper keeps full strength for the first 75% of the duration, then falls
			// linearly to zero; e.g. at 87.5% complete, 4*0.875-3 = 0.5, so the offsets are
			// halved.
			float damper = 1f - Mathf.Clamp (4f * percentComplete - 3f, 0f, 1f);
			
			float x = Random.value * 2f - 1f;
			float y = Random.value * 2f - 1f;
			float z = Random.value * 2f - 1f;
			x *= shakeFactor * damper;
			y *= shakeFactor * damper;
			z *= shakeFactor * damper;
			
			shakeOffset = new Vector3(x,y,z);
			
			yield return null;
		}
		shakeOffset = Vector3.zero;
	}

		
	void Start()
	{

		if(currentFocusVehicle == null)
		{
			// Uses the first mission's selected vehicle, or the first vehicle in the list when
			// that mission has none; both lists must be non-empty.
			if(Singleton<MissionManager>.Instance.missions[0].mission.selectVehicle == null)
			{
				currentFocusVehicle = Singleton<VehicleController>.Instance.allVehicles[0];
			}
			else 
			{
				currentFocusVehicle = Singleton<MissionManager>.Instance.missions[0].mission.selectVehicle;
			}
		}
	}

	void Update () {
		//Pausing
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			if(Singleton<PopUpManager>.Instance.isPaused)
			{
				Singleton<PopUpManager>.Instance.RemovePause();
			}
			else
			{
				Singleton<PopUpManager>.Instance.MakePauseNow();
			}
		}
	}

	void FixedUpdate () {
		if(!autoMode)return;


		if(cameraFocusPoint != null)
		{
			SetCameraPosition(cameraFocusPoint);
		}
		else if(currentFocusVehicle != null)
		{
			SetCameraPosition(currentFocusVehicle.cameraProperties);
			Checkview();
		}
	}


	public void SetCameraPositionDirect(CameraFocusPoint pFocusPoint)
	{
		shouldZoom = pFocusPoint.cameraZoom;
		shouldOffset = pFocusPoint.cameraOffset; 		
		// Snaps with no smoothing, lead or shake, and seeds shouldZoom and shouldOffset so that
		// later smoothing starts from this view.
		shouldPosition = pFocusPoint.cameraFocusPoint.transform.position + (shouldOffset * shouldZoom);
		transform.position = shouldPosition; 
		transform.LookAt(transform.position - shouldOffset);
	}

	public static Vector3 CameraFocusPointToVector3(CameraFocusPoint pFocusPoint)
	{
		return pFocusPoint.cameraFocusPoint.transform.position + (pFocusPoint.cameraOffset * pFocusPoint.cameraZoom); 		
	}

	void SetCameraPosition (CameraFocusPoint pFocusPoint) {
		Vector3 velVector = Vector3.zero;
		if(pFocusPoint.r != null)velVector = pFocusPoint.r.velocity/1.5f;

		shouldZoom = Mathf.Lerp(shouldZoom, pFocusPoint.cameraZoom, Time.smoothDeltaTime * 4); 
		shouldOffset = Vector3.Lerp(shouldOffset, pFocusPoint.cameraOffset, Time.smoothDeltaTime * 4); 		
		// The target is the focus plus two-thirds of the rigidbody velocity plus the offset times
		// the zoom; e.g. focus at the origin, at rest, offset (-1,1.5,-1) and zoom 20 give
		// (-20,30,-20). LookAt then aims back along the offset direction.
		shouldPosition = pFocusPoint.cameraFocusPoint.transform.position + velVector + (shouldOffset * pFocusPoint.cameraZoom);
		transform.position = Vector3.Lerp(transform.position, shouldPosition, Time.smoothDeltaTime * 4) + shakeOffset; 
		transform.LookAt(transform.position - shouldOffset);
	}

	void Checkview()
	{
		Vector3 dir = -currentFocusVehicle.cameraProperties.cameraOffset; //backward from the camera
		float dis = Vector3.Distance(transform.position, currentFocusVehicle.cameraProperties.cameraFocusPoint.transform.position);
		RaycastHit[] hits;
		// The ray runs from the camera along the reversed offset for the camera-to-focus distance,
		// so it catches objects between camera and vehicle; RaycastAll returns every hit, not only
		// the nearest.
		hits = Physics.RaycastAll(transform.position, dir, dis, layermask);
		foreach (RaycastHit hit in hits)
		{
			TransparentEntity target = hit.transform.GetComponent<TransparentEntity>();
			if(target)target.InitMaterial();
		}
	}

	public void SetPositionEditor()
	{
		if(currentFocusVehicle.cameraProperties == null)currentFocusVehicle.cameraProperties = currentFocusVehicle.gameObject.GetComponent<CameraFocusPoint>();
		SetCameraPositionDirect(currentFocusVehicle.cameraProperties);
	}
}
