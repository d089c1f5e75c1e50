/*
 * Flies a helicopter that carries loads on a rope. FixedUpdate first runs MyUpdate, which picks
 * the grab or release button from currentLoad and loadJoint. It then pulls the hook back under the
 * body, sets the rope length and climb rate from buttons, and steers by joystick or by the
 * alternative buttons. Last it eases the body rotation and the sound pitch. The trigger callbacks
 * choose currentLoad while nothing is attached. Grab joins the hook to that load with a
 * FixedJoint, and Release, or the load turning kinematic, removes it.
 */
using PathologicalGames;
using System.Collections;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class VehicleHelicopter : VehicleBase, ITrigger
{
    /// <summary>
    /// targetRotation is the rotation applied through MoveRotation each physics step. It eases
    /// toward temprotation, the heading built from steering, tilted by motor.
    /// </summary>
    private Quaternion targetRotation;
    private Quaternion temprotation;

    private Vector3 targetPosition;
    private Vector3 targetTemp;

    public GameObject wings;
    public GameObject wingsBack;
    public Transform connect;

    /// <summary>
    /// The rope length changes by RopeExtensionSpeed per second while a rope button is held and is
    /// clamped to [minRopeDistance, maxRopeDistance]. For example, holding Down for 2 s from the
    /// starting 5 gives 5 + 2 * 3 = 11.
    /// </summary>
    public float RopeExtensionSpeed = 3f;
    public float minRopeDistance = 0.1f;
    public float maxRopeDistance = 30f;
    private float m_fRopeExtension;

    /// <summary>
    /// currentLoad is the load in reach or the attached one. loadJoint is non-null only while a
    /// load is attached, and that pair decides which GUI button MyUpdate shows.
    /// </summary>
    public LoadBase currentLoad;
    public FixedJoint loadJoint;
    public Rigidbody hook;
    public ConfigurableJoint ropeJoint;

    /// <summary>
    /// While this is true, Down lengthens the rope only when a load is attached.
    /// </summary>
    private bool touchesSomething = false;
    /// <summary>
    /// Climb-rate state kept in [-5, 5]. It changes by 8 per second while Minus or Plus is held and
    /// decays toward 0 otherwise.
    /// </summary>
    private float highVel = 0f;

    public Transform cross;

    [HideInInspector]
    public DarkTonic.MasterAudio.PlaySoundResult forkSound;

    public override void OnVehicleSelect()
    {
        base.OnVehicleSelect();

        forkSound = DarkTonic.MasterAudio.MasterAudio.PlaySound("engine_fork", 0f, 0f);
        // Seeds steering from the current yaw, because the alternative controls add to steering
        // and use it as an absolute heading; without this the helicopter would swing to heading 0
        // on selection.
        steering = rb.transform.eulerAngles.y;
    }

    public override void OnVehicleDeSelect()
    {
        base.OnVehicleDeSelect();

        if (forkSound != null)
            forkSound.ActingVariation.Stop(false);
    }

    /// <summary>
    /// Acts only when the given load is the current one. It also clears a load that is merely in
    /// reach and not yet attached.
    /// </summary>
    public override void ReleaseLoad(LoadBase pLoad)
    {
        if (currentLoad == pLoad)
        {
            if (currentLoad != null)
                DestroyJoint();
        }
    }

    public override void Awake()
    {
        base.Awake();

        // With crew number 5 the rotors are hidden instead of spun (OnEnable spins them).
        if (GameManager.Instance().currentCrewNumber == 5)
        {
            wings.SetActive(false);
            wingsBack.SetActive(false);
        }

        // Starting rope length, clamped into range on the first physics step.
        m_fRopeExtension = 5f;
    }

    public override void OnEnable()
    {
        base.OnEnable();

        // Disabling stops the coroutine, so the rotors start again each time this is enabled.
        if (GameManager.Instance().currentCrewNumber != 5)
            StartCoroutine(MoveWings());

        // Every helicopter subscribes to the same static event, so the isActivated check in
        // ButtonPressed keeps idle ones from reacting.
        GameGUIController.ButtonPressed += ButtonPressed;
    }
    public override void OnDisable()
    {
        base.OnDisable();

        GameGUIController.ButtonPressed -= ButtonPressed;
    }

    private void ButtonPressed(string pName)
    {
        if (!isActivated)
            return;

        // Both checks run on every press. Grab passes currentLoad, so it does nothing unless a
        // trigger has already put a load in reach.
        if ((pName == "Release") && (currentLoad != null))
        {
            DestroyJoint();
        }

        if ((pName == "Grab") && (loadJoint == null))
        {
            CreateJoint(currentLoad);
        }
    }

    private void DestroyJoint()
    {
        // Unity removes the component later in the frame, after which loadJoint compares equal to
        // null. The Grab check and MyUpdate depend on that.
        Destroy(loadJoint);
        currentLoad = null;
        DarkTonic.MasterAudio.MasterAudio.PlaySound("hookconnect", 1f);
    }

    private void CreateJoint(LoadBase pLoad)
    {
        if (pLoad == null)
            return;

        currentLoad = pLoad;

        // The joint lives on the hook, so the load swings with the hook. The anchor is in the
        // hook's local space and is taken from connect's local position.
        loadJoint = hook.gameObject.AddComponent<FixedJoint>();
        loadJoint.connectedBody = pLoad.gameObject.GetComponent<Rigidbody>();
        loadJoint.anchor = connect.localPosition;
        DarkTonic.MasterAudio.MasterAudio.PlaySound("hookconnect", 1f);
    }

    /// <summary>
    /// Turns 48 degrees every 0.1 s, about 480 degrees per second: the main rotor about its local
    /// up, the tail rotor about its local right. It runs until the component is disabled.
    /// </summary>
    IEnumerator MoveWings()
    {
        while (true)
        {
            wings.transform.Rotate(Vector3.up, 48, Space.Self);
            wingsBack.transform.Rotate(Vector3.right, 48, Space.Self);
            yield return new WaitForSeconds(0.1f);
        }
    }

    public override void Start()
    {
        base.Start();

        // Starts the rotation target from the body's current pose, so the first Lerp in
        // FixedUpdate does not pull toward the identity rotation.
        targetRotation = rb.rotation;
        targetPosition = rb.position;

        targetTemp = targetPosition;
        temprotation = targetRotation;
    }

    public void OnTriggerEnterVehicle(Collider other)
    {
        
    }

    /// <summary>
    /// Runs for every overlapping collider each step, so with several grabbable non-kinematic loads
    /// in reach the last one processed becomes currentLoad. Once a joint exists the choice is
    /// frozen.
    /// </summary>
    public void OnTriggerStayVehicle(Collider other)
    {
        if (isActivated)
        {

            if (loadJoint != null)
                return;

            if (other.attachedRigidbody == null)
                return;

            LoadBase load = other.attachedRigidbody.gameObject.GetComponent<LoadBase>();
            if (load == null)
                return;

            if (!load.isGrabable)
                return;

            if (!load.r.isKinematic)
            {
                currentLoad = load;
            }
        }
    }
    public void OnTriggerExitVehicle(Collider other)
    {
        if (isActivated)
        {

            if (loadJoint != null)
                return;

            if (other.attachedRigidbody == null)
                return;

            LoadBase load = other.attachedRigidbody.gameObject.GetComponent<LoadBase>();
            if (load == null)
                return;

            // Clears currentLoad when any load leaves, even one that is not the current load. A
            // load still inside is picked again by the next stay event.
            currentLoad = null;
        }
    }

    /// <summary>
    /// Called at the start of FixedUpdate, so base.Update and the button logic run at the physics
    /// rate.
    /// </summary>
    public void MyUpdate()
    {
        base.Update();
        // Keeps cross pointing straight down, with its top toward the helicopter's forward
        // direction.
        cross.transform.rotation = Quaternion.LookRotation(-Vector3.up, transform.forward);

        if (isActivated)
        {
            // There are three cases. A load in reach but not attached shows Grab. An attached load
            // shows Release. With neither, both buttons are hidden.
            if (currentLoad != null)
            {
                if (loadJoint == null)
                {
                    Singleton<GameGUIController>.Instance.grabButton.SetActive(true);
                    Singleton<GameGUIController>.Instance.releaseButton.SetActive(false);
                }
            }

            if ((currentLoad != null) && (loadJoint != null))
            {
                // An attached load that turns kinematic is dropped at once.
                if (currentLoad.r.isKinematic)
                {
                    DestroyJoint();
                }

                Singleton<GameGUIController>.Instance.grabButton.SetActive(false);
                Singleton<GameGUIController>.Instance.releaseButton.SetActive(true);
            }

            if ((currentLoad == null) && (loadJoint == null))
            {
                Singleton<GameGUIController>.Instance.grabButton.SetActive(false);
                Singleton<GameGUIController>.Instance.releaseButton.SetActive(false);
            }
        }
    }

    public override void  FixedUpdate()
    {
        MyUpdate();

        bool bSpeedUp = false;
        float p_Pitch = 1f;

        // Only the vertical velocity is kept. With highVel added and then removed as a velocity
        // change, the vertical speed becomes -highVel; for example, highVel 5 sets it to -5, so
        // Minus descends and Plus climbs.
        Vector3 vel = rb.velocity;
        vel.x = 0f;
        vel.z = 0f;

        Vector3 bodyPos = rb.gameObject.transform.position;
        bodyPos.y = 0f;

        Vector3 hookPos = ropeJoint.gameObject.transform.position;
        hookPos.y = 0f;

        Vector3 toHook = hookPos - bodyPos;
        toHook = toHook.normalized;
        float distance = Vector3.Distance(hookPos, bodyPos);

        // Spring pull on the hook toward the point under the body, measured only horizontally. A
        // hook 2 m off to the side gets 20 * 2 = 40 m/s² back toward the body; at zero distance
        // the force is zero.
        hook.AddForce(-toHook * 20f * distance, ForceMode.Acceleration);

        if (CrossPlatformInputManager.GetButton("Down") && isActivated)
        {
            if ((!touchesSomething) || (loadJoint != null))
                m_fRopeExtension += Time.deltaTime * RopeExtensionSpeed;
            bSpeedUp = true;
        }

        if (CrossPlatformInputManager.GetButton("Up") && isActivated)
        {
            m_fRopeExtension -= Time.deltaTime * RopeExtensionSpeed;
            bSpeedUp = true; 
        }

        // SoftJointLimit is a struct, so it is copied, changed and assigned back for the joint to
        // take the new length.
        m_fRopeExtension = Mathf.Clamp(m_fRopeExtension, minRopeDistance, maxRopeDistance);
        SoftJointLimit softJointLimit = ropeJoint.linearLimit;
        softJointLimit.limit = m_fRopeExtension;
        ropeJoint.linearLimit = softJointLimit;

        bool changingHeight = false;
        if (CrossPlatformInputManager.GetButton("Minus") && isActivated)
        {
            highVel += Time.deltaTime * 8f;
            changingHeight = true;
            p_Pitch = 0.8f;
        }

        if (CrossPlatformInputManager.GetButton("Plus") && isActivated)
        {
            highVel -= Time.deltaTime * 8f;
            changingHeight = true;
            p_Pitch = 1.2f;
        }

        highVel = Mathf.Clamp(highVel, -5f, 5f);

        if (changingHeight)
        {
            
        }
        else
        {
            // The decay is frame-rate based. With deltaTime 0.02 the factor is 0.04, so highVel 5
            // drops to 4.8 in one step.
            highVel = Mathf.Lerp(highVel, 0f, Time.deltaTime * 2f);
        }

        vel.y += highVel;

        rb.AddForce(-vel, ForceMode.VelocityChange);

        if (LJSActive)
        {
            CalculateAngle();
        }
        else
        {
            LJSAngle = 0f;
        }

        // Read before steering and written back after it, with only z replaced.
        Vector3 angleLJS = Singleton<GameGUIController>.Instance.joystickLeftDirection.rectTransform.eulerAngles;

        if (!GameManager.Instance().alternativeSteering)
        {
            if (LJSActive && isActivated)
            {
                // Here steering is first the stick angle relative to the body yaw, wrapped to
                // [-180, 180]. For example, a stick angle of 30 with yaw 350 gives -320 + 360 =
                // 40. Past globalSteerMax, driveBack flips, which switches the back lights and the
                // motor sign.
                LJSAngle = AddAngle(LJSAngle, cameraProperties.angleAdd);
                LJSActiveOld = LJSActive;

                if (driveBack)
                {
                    steering = -GetAngleInv(LJSAngle) + gameObject.transform.eulerAngles.y;
                }
                else
                {
                    steering = LJSAngle - gameObject.transform.eulerAngles.y;
                }

                if (steering < -180f)
                {
                    steering += 360f;
                }

                if (steering > 180f)
                {
                    steering -= 360f;
                }

                if (steering < -globalSteerMax || steering > globalSteerMax)
                {
                    driveBack = !driveBack;
                }

                for (int i = 0; i < backlights.Length; i++)
                {
                    backlights[i].SetActive(driveBack);
                }

                if (driveBack)
                {
                    motor = vehicleProperties.maxMotorTorque * new Vector2(LJSHorizontal, LJSVertical).magnitude;
                    steering = -GetAngleInv(LJSAngle);

                    steering = -steering;

                    if (steering < -180f)
                    {
                        steering += 360f;
                    }

                    if (steering > 180f)
                    {
                        steering -= 360f;
                    }
                }
                else
                {
                    motor = -vehicleProperties.maxMotorTorque * new Vector2(LJSHorizontal, LJSVertical).magnitude;

                    // In this mode steering becomes the absolute heading for temprotation, not an
                    // angle relative to the body.
                    steering = LJSAngle;

                    if (steering < -180f)
                    {
                        steering += 360f;
                    }

                    if (steering > 180f)
                    {
                        steering -= 360f;
                    }
                }

                temprotation = Quaternion.AngleAxis(steering, Vector3.up);

                Vector3 r = temprotation * Vector3.forward;
                // Motor is negative going forward and positive in reverse. The force r * motor *
                // deltaTime * 75 therefore takes its direction along the heading from that sign.
                targetTemp = rb.transform.position + r * motor * Time.deltaTime * 1.5f;

                rb.AddForce(r * motor * Time.deltaTime * 75f);

                // Full stick adds 1/3 to the engine pitch target.
                p_Pitch += Mathf.Abs(motor / vehicleProperties.maxMotorTorque) / 3f;
            }
            else
            {
                // When the stick is released, temprotation keeps its last value, so the helicopter
                // holds that heading while the tilt eases out.
                motor = 0f;
                steering = 0f;
            }
        }
        else
        {
            if (isActivated)
            {
                if (CrossPlatformInputManager.GetButton("UpAlternative"))
                {
                    driveBack = false;
                    motor = Mathf.Lerp(motor, -vehicleProperties.maxMotorTorque, Time.deltaTime * 10f);
                }

                if (CrossPlatformInputManager.GetButton("DownAlternative"))
                {
                    driveBack = true;
                    motor = Mathf.Lerp(motor, vehicleProperties.maxMotorTorque, Time.deltaTime * 10f);
                }

                if (!CrossPlatformInputManager.GetButton("UpAlternative") && !CrossPlatformInputManager.GetButton("DownAlternative"))
                {
                    motor = 0f;
                }

                if (CrossPlatformInputManager.GetButton("LeftAlternative"))
                {
                    // Steering turns at 50 degrees per second, is not wrapped, and is used
                    // directly as the heading.
                    steering -= Time.deltaTime * 50f;
                }

                if (CrossPlatformInputManager.GetButton("RightAlternative"))
                {
                    steering += Time.deltaTime * 50f;
                }

                temprotation = Quaternion.AngleAxis(steering, Vector3.up);

                Vector3 r = temprotation * Vector3.forward;
                targetTemp = rb.transform.position + r * motor * Time.deltaTime * 1.5f;

                rb.AddForce(r * motor * Time.deltaTime * 75f);

                p_Pitch += Mathf.Abs(motor / vehicleProperties.maxMotorTorque) / 3f;
            }
            else
            {
                motor = 0f;
            }
        }

        // Tilts the body about its local x axis by motor / 100 degrees; for example, motor -1000
        // gives -10 degrees.
        Quaternion rotCar = Quaternion.AngleAxis(motor / 100f, Vector3.right);

        targetRotation = Quaternion.Lerp(targetRotation, temprotation * rotCar, Time.deltaTime * 1.5f);
        rb.MoveRotation(targetRotation);

        //ANGLELIMIT
        if (isActivated)
        {
            // Turns the on-screen joystick direction marker to match the body yaw as seen through
            // the camera offset.
            angleLJS.z = -gameObject.transform.eulerAngles.y + cameraProperties.angleAdd;
            Singleton<GameGUIController>.Instance.joystickLeftDirection.rectTransform.eulerAngles = angleLJS;
        }


        if (forkSound != null)
        {
            // The rope sound fades up to volume 1 and pitch 1.2 while a rope button is held, and
            // back to 0 and 0.6 otherwise.
            forkSound.ActingVariation.VarAudio.pitch = Mathf.Lerp(forkSound.ActingVariation.VarAudio.pitch, bSpeedUp ? 1.2f : 0.6f, Time.deltaTime * 2f);
            forkSound.ActingVariation.VarAudio.volume = Mathf.Lerp(forkSound.ActingVariation.VarAudio.volume, bSpeedUp ? 1f : 0f, Time.deltaTime * 2f);
        }

        if (engineSoundResult != null)
            engineSoundResult.ActingVariation.VarAudio.pitch = Mathf.Lerp(engineSoundResult.ActingVariation.VarAudio.pitch, p_Pitch, Time.deltaTime * 2f);


        LJSActiveOld = LJSActive;
    }

}
