/*
 * Raises or lowers a bridge flap by driving a hinge joint motor between configured limits when a
 * button signal arrives. It chooses a camera move by zoomtype in the same way BarrierBase does.
 * Awake writes the limits and the starting motor speed. SetButtonReceiver ignores an unchanged
 * state, moves the camera if needed, then reverses the motor. SetAngle sets the motor's target
 * velocity, not an angle, and wakes the body.
 */
using UnityEngine;

public class MovableBridgeBase : MonoBehaviour, IButton {

    public HingeJoint hingeFlap;
    public Rigidbody body;
    float velocity;
    /// <summary>
    /// higherLimit has no initializer, so it defaults to 0. Awake copies both limits onto the
    /// hinge, and the motor drives the flap until it reaches one of them.
    /// </summary>
    public float higherLimit;
    public float lowerLimit = -75;
    [PreFabOverride]
    public bool openFromStart = false;
    [PreFabOverride]
    public ZOOMTYPE zoomtype = ZOOMTYPE.ALWAYS;


    bool opened = false;
    
    private Quaternion initialRotation;
    
    // Use this for initialization 
    void Start () {
    
    }
    
    // Update is called once per frame
    void Update () {
            
    }
    
    public void SetButtonReceiver(bool pState)
    {
        // A repeated state returns early, so the camera and the motor react only on a change.
        if (opened == pState)
            return;
        opened = pState;

        CameraFocusPoint cameraFocusPoint = this.gameObject.GetComponent<CameraFocusPoint>();
        
        // ON zooms only when opening, OFF only when closing, ALWAYS both ways, and NONE never.
        // Nothing happens without a CameraFocusPoint.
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

        // Example with openFromStart false: Awake starts at 20, toward the max limit, opening sets
        // -20 toward lowerLimit (-75 by default), and closing sets 20 again.
        if (pState)
        {
            velocity = (openFromStart) ? 20 : -20;
        }
        else
        {
            velocity = (openFromStart) ? -20 : 20;
        }
        SetAngle(velocity);
    }
    
    // Use this for initialization
    void Awake () 
    {
        if (openFromStart)
        {
            velocity = -20;
        }
        else
        {
            velocity = 20;
        }
        // JointLimits is a struct: the copy is edited and then assigned back.
        JointLimits limits = hingeFlap.limits;
        limits.max = higherLimit;
        limits.min = lowerLimit;
        hingeFlap.limits = limits;
        SetAngle(velocity);
    }

    void FixedUpdate()
    {
    }

    public void SetAngle(float pAngle)
    {
        JointMotor motor = hingeFlap.motor;
        motor.targetVelocity = pAngle;
        hingeFlap.motor = motor; 
        // Waking the body makes a resting flap respond to the new motor speed.
        body.WakeUp();

    }
}
