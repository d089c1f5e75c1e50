/*
 * Button-driven turntable. A ConfigurableJoint's angular X drive turns a body to each entry of
 * angles in order, advancing one step per SetButtonReceiver call. zoomtype decides when the camera
 * moves via PlatformUtils.SetCamera. Awake configures the joint and applies angles[startIndex],
 * and FixedUpdate caps the spin speed.
 */
using UnityEngine;

public class TurnTableBase : MonoBehaviour, IButton
{
	public ConfigurableJoint confJoint;
	public GameObject myBase;

	public CameraFocusTriggerArea cameraFocusTriggerArea;

	[PreFabOverride] public ZOOMTYPE zoomtype = ZOOMTYPE.ALWAYS;

	[PreFabOverride] public int startIndex = 0;
	public float[] angles;

	[PreFabOverride] public float maxVelocity = 0.2f;
	[PreFabOverride] public float positionSpring = 100000;
	[PreFabOverride] public float positionDamper = 100000;
	[PreFabOverride] public float turnStuffMass = 200f;

	public virtual void SetButtonReceiver(bool pState) {
		// Turning off resets the trigger area first.
		if (pState == false && cameraFocusTriggerArea != null) {
			cameraFocusTriggerArea.Reset();
		}

		CameraFocusPoint focusPoint = gameObject.GetComponent<CameraFocusPoint>();
		switch (zoomtype) {
		case ZOOMTYPE.NONE:
			break;
		case ZOOMTYPE.ON:
			if (focusPoint != null && pState) {
				StartCoroutine(PlatformUtils.SetCamera(focusPoint, cameraFocusTriggerArea));
			}
			break;
		case ZOOMTYPE.OFF:
			if (focusPoint != null && pState == false) {
				StartCoroutine(PlatformUtils.SetCamera(focusPoint, cameraFocusTriggerArea));
			}
			break;
		case ZOOMTYPE.ALWAYS:
			if (focusPoint != null) {
				StartCoroutine(PlatformUtils.SetCamera(focusPoint, cameraFocusTriggerArea));
			}
			break;
		}
	
		// Cycles the index: with 3 angles, index 2 goes back to 0. Awake also needs a non-empty
		// angles array.
		startIndex++;
		if (startIndex >= angles.Length) {
			startIndex = 0;
		}
		
		SetAngle(angles[startIndex]);
	}
	
	public virtual void OnDrawGizmos() {
		Gizmos.color = Color.red;
		// Draws one 20-unit red line per angle from the base, rotated about Y from this
		// transform's forward.
		Vector3 newForward = myBase.transform.position + transform.forward * 20;
		
		if (angles == null) {
			return;
		}
		
		for (int i = 0; i < angles.Length; i++) {
			Gizmos.DrawLine(myBase.transform.position, PlatformUtils.RotatePointAroundPivot(newForward, myBase.transform.position, new Vector3(0, angles[i], 0)));
		}
	}
	
	public virtual void SetAngle (float pAngle) {
		// Wakes the body so that a sleeping rigidbody responds to the new target.
		confJoint.GetComponent<Rigidbody>().WakeUp();
		confJoint.targetRotation = Quaternion.Euler(-pAngle, 0, 0);
	}
	
	public virtual void Awake() {
		confJoint.anchor = myBase.transform.localPosition;
		confJoint.connectedAnchor = myBase.transform.localPosition;
		
		confJoint.targetVelocity = new Vector3(maxVelocity, 0, 0);
		
		// JointDrive is a struct, so it is copied, changed and assigned back.
		JointDrive d = confJoint.angularXDrive;
		d.positionSpring = positionSpring;
		d.positionDamper = positionDamper;
		confJoint.angularXDrive = d;
		confJoint.GetComponent<Rigidbody>().mass = turnStuffMass;
		
		SetAngle(angles[startIndex]);
	}

	public virtual void Start () 
	{
		
	}
	
	public virtual void Update () {
		
	}
	
	public virtual void FixedUpdate() {
		if (maxVelocity > 0) {
			// Caps angular speed at maxVelocity radians per second; a value of 0 or less disables
			// the cap.
			confJoint.GetComponent<Rigidbody>().angularVelocity = Vector3.ClampMagnitude(confJoint.GetComponent<Rigidbody>().angularVelocity, maxVelocity);
		}
	}
}
