/*
 * Redirects a linked CameraFocusPoint to the focus transform of a rigidbody entering this trigger,
 * and can restore the original target. Start saves the linked point's initial target,
 * OnTriggerEnter swaps it, and Reset restores it; PlatformBase calls Reset when its button is
 * released. With triggerOnlyCars, only bodies that also carry VehicleBase redirect the camera, and
 * currentCar remembers the last such vehicle.
 */
using UnityEngine;

public class CameraFocusTriggerArea : MonoBehaviour
{

	public CameraFocusPoint linkedCameraFocusPoint;
    [PreFabOverride]
    public bool activateCar;
    [PreFabOverride] 
    public bool triggerOnlyCars = true;
    public Transform savedCameraFocusPoint;

    private CameraFocusPoint triggerCameraFocusPoint;
    [HideInInspector]
    public VehicleBase currentCar;

	void Awake()
	{
	}
	
	void Start()
	{
        // Captured only once, so Reset always restores the target the linked point had at Start.
        savedCameraFocusPoint = linkedCameraFocusPoint.cameraFocusPoint;
	}
	
	void Update()
	{
	}

    void OnDrawGizmos()
    {
        // Needs a BoxCollider on this object. The box is drawn axis-aligned, from the collider's
        // local center and size.
        BoxCollider c = this.GetComponent<BoxCollider>();
        Gizmos.DrawWireCube(this.transform.position + c.center, c.size);   
    }

    void OnTriggerEnter(Collider other)
    {
        // Colliders without an attached rigidbody are ignored.
        if (other.attachedRigidbody == null)
        {
            return;
        }
        // Bodies carrying VehicleDummy are ignored completely, even if they also have a focus
        // point.
        VehicleDummy vehicleDummy = other.attachedRigidbody.gameObject.GetComponent<VehicleDummy>();
        if (vehicleDummy != null)
        {
            return;
        }
        CameraFocusPoint cameraFocusPoint = other.attachedRigidbody.gameObject.GetComponent<CameraFocusPoint>();
        if(cameraFocusPoint != null)
        {
            if (activateCar)
            {
            }
            if (!triggerOnlyCars)
            {
                linkedCameraFocusPoint.cameraFocusPoint = cameraFocusPoint.cameraFocusPoint;
            }
            else
            {
                // A focus-point body without VehicleBase clears currentCar but leaves the camera
                // target unchanged.
                VehicleBase vehicle = other.attachedRigidbody.gameObject.GetComponent<VehicleBase>();
                if (vehicle != null)
                {
                    linkedCameraFocusPoint.cameraFocusPoint = cameraFocusPoint.cameraFocusPoint;
                    currentCar = vehicle;
                }
                else
                {
                    currentCar = null;
                }
            }

        }
    }

    public void Reset()
    {

        // Before Start has saved a target, or if that target is null, Reset does nothing, and
        // currentCar is not cleared either.
        if (savedCameraFocusPoint != null)
        {
            linkedCameraFocusPoint.cameraFocusPoint = savedCameraFocusPoint;
            triggerCameraFocusPoint = null;
            currentCar = null;
        }
    }
}
