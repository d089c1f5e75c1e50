/*
 * Drives a hinge joint's motor to swing a barrier open or shut when a button signal arrives, and
 * can also move the camera to a focus point on the same object. Awake sets the starting motor
 * speed. SetButtonReceiver ignores a repeated state, chooses the camera move by zoomtype, then
 * reverses the motor. openFromStart flips every sign, so "open" always drives away from the
 * starting pose.
 */
using UnityEngine;

public class BarrierBase : MonoBehaviour
, IButton
{
    public HingeJoint hingeJoint;
    [PreFabOverride]
    public bool openFromStart = false;
    [PreFabOverride]
    public ZOOMTYPE zoomtype = ZOOMTYPE.ALWAYS;

    private bool opened = false;
    /// <summary>
    /// Starting motor speed. Awake negates it when openFromStart is set.
    /// </summary>
    private float velocity = 40;



    public void SetButtonReceiver(bool pState)
    {
        // A repeated state returns early, so the camera and the motor react only when the state
        // actually changes.
        if (opened == pState)
            return;
        opened = pState;
        
        CameraFocusPoint cameraFocusPoint = this.gameObject.GetComponent<CameraFocusPoint>();

        // ON moves the camera only when opening, OFF only when closing, ALWAYS both ways, and NONE
        // never. Without a CameraFocusPoint component, no branch moves it.
        switch (zoomtype)
        {
            case ZOOMTYPE.NONE:
                break;
            case ZOOMTYPE.ON:
                if (cameraFocusPoint != null)
                {
                    if (pState == true)
                    {
                        StartCoroutine(PlatformUtils.SetCamera(cameraFocusPoint));
                    }
                }
                break;
            case ZOOMTYPE.OFF:
                if (cameraFocusPoint != null)
                {
                    if (pState == false)
                    {
                        StartCoroutine(PlatformUtils.SetCamera(cameraFocusPoint));
                    }
                }
                break;
            case ZOOMTYPE.ALWAYS:
                if (cameraFocusPoint != null)
                {
                    StartCoroutine(PlatformUtils.SetCamera(cameraFocusPoint));
                }
                break;
            default:
                break;
        }

        // Example with openFromStart false: Awake starts the motor at 40, opening sets -40 and
        // closing sets 40 again. With openFromStart true every value is negated.
        if (pState)
        {
            velocity = (openFromStart) ? 40 : -40;
        }
        else
        {
            velocity = (openFromStart) ? -40 : 40;
        }
        // JointMotor is a struct, so the edited copy must be assigned back to hingeJoint.motor or
        // the new speed is lost.
        JointMotor motor = hingeJoint.motor;
        motor.targetVelocity = velocity;
        hingeJoint.motor = motor;
    }



    // Use this for initialization
    void Awake()
    {
        // opened starts false, so the first motor speed is the one SetButtonReceiver uses for the
        // closed state.
        if (openFromStart)
        {
            velocity = -40;
        }
        JointMotor motor = hingeJoint.motor;
        motor.targetVelocity = velocity;
        hingeJoint.motor = motor; 
    }
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
