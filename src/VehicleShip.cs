/*
 * Drives a boat that floats with BuoyancyForce. Each physics step fades the water sound by speed
 * and updates the spray from the flags set in the previous step, then resets them. While selected,
 * it turns joystick or alternative-button input into motor and steering. Only while submerged does
 * it push at an engine point, roll and yaw the hull, damp sideways drift and strafe with Left and
 * Right. AddTorqueAtPosition turns a torque into two opposite forces.
 */
using BuoyancyToolkit;
using PathologicalGames;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class VehicleShip : VehicleBase
{
    /// <summary>
    /// Fetched in Awake. Its IsSubmerged gates all propulsion and the water sound.
    /// </summary>
    private BuoyancyForce buoyancyForce;

    public Transform enginePosition;
    public Transform enginePositionBack;

    /// <summary>
    /// Scales the force against sideways drift. Drifting right at 2 m/s with a factor of 100 gives
    /// 200 toward the left.
    /// </summary>
    public float antiDriftFactor;
    /// <summary>
    /// Torques per degree of steering. With steering 20 and 3000, the roll torque about local z is
    /// 60000.
    /// </summary>
    public float rotateForceForeward = 3000f;
    public float rotateForceBackward = 3000f;
    public float steeringForce = 3000f;

    public ParticleSystem frontPS;
    public ParticleSystem backPS;

    /// <summary>
    /// Set late in FixedUpdate and read at the start of the next one, so the spray follows one step
    /// behind.
    /// </summary>
    private bool frontWater;
    private bool backWater;
    /// <summary>
    /// Decides which way the Left and Right buttons push the hull.
    /// </summary>
    private bool reverseButtons = false;

    public WATERSOUND waterSound;
    private DarkTonic.MasterAudio.PlaySoundResult waterResult;

    public override void OnDrawGizmos()
    {
        base.OnDrawGizmos();

        Gizmos.color = Color.green;
        Gizmos.DrawSphere(enginePosition.position, 0.5f);
        Gizmos.DrawSphere(enginePositionBack.position, 0.5f);

        Vector3 pos = transform.position;
        // For a boat facing +z, sideways is (-1,0,0), the left side, and backward is (0,0,-1). The
        // red line marks 25 units behind the boat.
        Vector3 sideways = Vector3.Cross(transform.forward, Vector3.up);

        Vector3 backward = Vector3.Cross(sideways, Vector3.up);


        Vector3 tiltLineEnd = pos + backward * 25f;
        Gizmos.color = Color.red;
        Gizmos.DrawLine(pos, tiltLineEnd);

        if (Application.isPlaying)
        {
            // Local x velocity, drawn along -sideways, so rightward drift draws to the right.
            float tiltV = transform.InverseTransformDirection(rb.velocity).x;
            Gizmos.color = Color.green;
            Gizmos.DrawLine(pos, pos - sideways * tiltV);
        }
    }

    public override void OnVehicleSelect()
    {
        // Sets up the selection itself, without calling the base version: crane check, exhaust, a
        // spark at the camera focus, and the sounds when sound is on.
        Singleton<VehicleController>.Instance.CheckCrane(this);

        SetExhaust(true);

        Transform newParticle = (PoolManager.Pools["Particles"]).Spawn("Spark");
        newParticle.position = cameraProperties.cameraFocusPoint.position;

        if (GameManager.Instance().useSound)
        {
            if (useIgnitionSound)
                DarkTonic.MasterAudio.MasterAudio.PlaySound("ignition", 1);

            engineSoundResult = DarkTonic.MasterAudio.MasterAudio.PlaySound(engineSoundType.ToString(), 1f, 0.35f);
        }
    }
    public override void OnVehicleDeSelect()
    {
        base.OnVehicleDeSelect();
    }

    public override void Awake()
    {
        base.Awake();

        buoyancyForce = this.gameObject.GetComponent<BuoyancyForce>();
        // The water sound starts on load and is only faded by volume after that.
        waterResult = DarkTonic.MasterAudio.MasterAudio.PlaySound(waterSound.ToString(), 1f);
    }

    public override void Start()
    {
        base.Start();


    }

    public override void Update()
    {}

    public override void FixedUpdate()
    {
        // Speed over 20 sets the water volume; 10 m/s gives 0.5. It drops to 0 when the hull is
        // out of the water.
        float waterVolume = rb.velocity.magnitude / 20f;

        if (!buoyancyForce.IsSubmerged)
            waterVolume = 0f;

        if (waterResult != null)
            waterResult.ActingVariation.VarAudio.volume = Mathf.Lerp(waterResult.ActingVariation.VarAudio.volume, waterVolume, Time.deltaTime * 2f);

        float motorTorueS = 0f;

        if (frontPS != null)
        {
            if (frontWater)
            {
                if (!frontPS.isPlaying)
                    frontPS.Play();
            }
            else
            {
                if (!frontPS.isStopped)
                    frontPS.Stop();
            }
        }

        if (backWater)
        {
            if (!backPS.isPlaying)
                backPS.Play();
        }
        else
        {
            if (!backPS.isStopped)
                backPS.Stop();
        }

        // Cleared here, so the spray stops next step unless something sets the flags again this
        // step.
        frontWater = false;
        backWater = false;

        // Inactive boats still fade their sound and stop their spray before this return.
        if (!isActivated)
            return;

        Vector3 eulerAngle = rb.transform.localRotation.eulerAngles;

        eulerAngle.x = 0f;
        eulerAngle.y = 0f;

        if (eulerAngle.z > 180)
        {
            eulerAngle.z -= 360f;
        }

        if (LJSActive)
        {
            CalculateAngle();
        }
        else
        {
            LJSAngle = 0f;
        }

        Vector3 angleLJS = Singleton<GameGUIController>.Instance.joystickLeftDirection.rectTransform.eulerAngles;

        if (!GameManager.Instance().alternativeSteering)
        {
            if (LJSActive && isActivated)
            {
                // Unlike the helicopter, steering stays relative to the hull yaw, wrapped, and is
                // then clamped. A stick angle of 90 with yaw 30 gives 60, clamped to 35 if
                // maxSteeringAngle were 35. Past globalSteerMax, driveBack flips.
                LJSAngle = AddAngle(LJSAngle, cameraProperties.angleAdd);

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
                    steering = -GetAngleInv(LJSAngle) + gameObject.transform.eulerAngles.y;

                    if (steering < -180f)
                    {
                        steering += 360f;
                    }

                    if (steering > 180f)
                    {
                        steering -= 360f;
                    }

                    steering = Mathf.Clamp(steering, -vehicleProperties.maxSteeringAngle, vehicleProperties.maxSteeringAngle);
                }
                else
                {
                    motor = -vehicleProperties.maxMotorTorque * new Vector2(LJSHorizontal, LJSVertical).magnitude;

                    steering = LJSAngle - gameObject.transform.eulerAngles.y;
                    if (steering < -180f)
                    {
                        steering += 360f;
                    }

                    if (steering > 180f)
                    {
                        steering -= 360f;
                    }

                    steering = Mathf.Clamp(steering, -vehicleProperties.maxSteeringAngle, vehicleProperties.maxSteeringAngle);
                }
            }
            else
            {
                motor = 0f;
                steering = 0f;

                frontWater = false;
                backWater = false;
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
                    // Steering eases toward the limit at 10 * deltaTime per step and snaps back to
                    // 0 when neither side button is held.
                    steering = Mathf.Lerp(steering, -vehicleProperties.maxSteeringAngle, Time.deltaTime * 10f);
                }

                if (CrossPlatformInputManager.GetButton("RightAlternative"))
                {
                    steering = Mathf.Lerp(steering, vehicleProperties.maxSteeringAngle, Time.deltaTime * 10f);
                }

                if (!CrossPlatformInputManager.GetButton("LeftAlternative") && !CrossPlatformInputManager.GetButton("RightAlternative"))
                {
                    steering = 0f;
                }
            }
            else
            {
                motor = 0f;
                steering = 0f;
            }
        }

        // A copy used only for engine pitch. Strafing overrides it with full torque.
        motorTorueS = motor;

        if (buoyancyForce.IsSubmerged)
        {
            Vector3 sideways = Vector3.Cross(transform.forward, Vector3.up);
            Vector3 backward = Vector3.Cross(sideways, Vector3.up);

            // Positive when the hull slides to its right.
            float driftV = transform.InverseTransformDirection(rb.velocity).x;
            //local velocity x

            if (motor != 0)
            {
                if (driveBack)
                {
                    backWater = true;
                    frontWater = false;

                    // Thrust at the rear engine point along -backward times motor, so forward drive
                    // (negative motor) pushes the other way from reverse.
                    rb.AddForceAtPosition(-backward * motor, enginePositionBack.position);

                    // Reverse uses rotateForceBackward for roll and flips the yaw sign compared
                    // with the forward branch.
                    rb.AddRelativeTorque(0, 0, steering * rotateForceBackward);

                    rb.AddRelativeTorque(0, -steering * steeringForce, 0);
                }
                else
                {
                    backWater = true;
                    frontWater = false;

                    rb.AddForceAtPosition(-backward * motor, enginePosition.position);

                    rb.AddRelativeTorque(0, 0, steering * rotateForceForeward);
                    rb.AddRelativeTorque(0, steering * steeringForce, 0);
                }
            }

            // Sideways points to the left, so positive drift gets a force to the left, against the
            // slide.
            rb.AddForce(sideways * driftV * antiDriftFactor);

            // Yaw strictly between 135 and 315 keeps the direct mapping. Elsewhere Left and Right
            // swap; for example, yaw 90 makes Left push along sideways.
            if (transform.localEulerAngles.y > 135f && transform.localEulerAngles.y < 315f)
            {
                reverseButtons = false;
            }
            else
            {
                reverseButtons = true;
            }

            if (CrossPlatformInputManager.GetButton("Left"))
            {
                motorTorueS = vehicleProperties.maxMotorTorque;

                if (reverseButtons)
                {
                    frontWater = true;
                    backWater = true;

                    // Strafing pushes with half the maximum torque and turns on both sprays.
                    rb.AddForce(sideways * vehicleProperties.maxMotorTorque / 2f);
                }
                else
                {
                    frontWater = true;
                    backWater = true;

                    rb.AddForce(-sideways * vehicleProperties.maxMotorTorque / 2f);
                }
            }

            if (CrossPlatformInputManager.GetButton("Right"))
            {
                motorTorueS = vehicleProperties.maxMotorTorque;

                if (reverseButtons)
                {
                    frontWater = true;
                    backWater = true;

                    rb.AddForce(-sideways * vehicleProperties.maxMotorTorque / 2f);
                }
                else
                {
                    frontWater = true;
                    backWater = true;

                    rb.AddForce(sideways * vehicleProperties.maxMotorTorque / 2f);
                }
            }
        }

        //ANGLELIMIT
        if (isActivated)
        {
            // Turns the on-screen joystick marker to match the hull yaw plus the camera offset.
            angleLJS.z = -gameObject.transform.eulerAngles.y + cameraProperties.angleAdd;
            Singleton<GameGUIController>.Instance.joystickLeftDirection.rectTransform.eulerAngles = angleLJS;
        }

        if (engineSoundResult != null)
            engineSoundResult.ActingVariation.VarAudio.pitch = Mathf.Lerp(engineSoundResult.ActingVariation.VarAudio.pitch, Mathf.Abs(motorTorueS / vehicleProperties.maxMotorTorque) / 3f + 0.35f, Time.deltaTime * 2f);

        LJSActiveOld = LJSActive;
    }

    /// <summary>
    /// Returns vector2 made perpendicular to vector1 by two cross products, with unit length;
    /// vector1 is only normalized locally.
    /// </summary>
    public Vector3 OrthoNormalize(Vector3 vector1, Vector3 vector2)
    {
        // If the vectors are parallel, the cross product is zero and so is the result. For (0,0,2)
        // and (1,0,1) the normal is (0,1,0) and the result is (1,0,0).
        vector1.Normalize();

        Vector3 normal = Vector3.Cross(vector1, vector2);
        normal.Normalize();

        vector2 = Vector3.Cross(normal, vector1);

        return vector2;
    }

    /// <summary>
    /// Applies a torque to the rigidbody as a pair of opposite forces around the given position.
    /// </summary>
    public void AddTorqueAtPosition(Rigidbody thisRigidbody, Vector3 torque, Vector3 position)
    {
        // Normalize torque
        Vector3 normalizedTorque = torque.normalized;

        // The direction faced by torque doesn't matter much; just make up something that’s not parallel to it.
        Vector3 arbitraryDirection = new Vector3(1, 0, 0);

        // If torque points the same or the opposite way as the new vector, pick another one
        if ((normalizedTorque - arbitraryDirection).sqrMagnitude < float.Epsilon || (normalizedTorque + arbitraryDirection).sqrMagnitude < float.Epsilon)
        {
            // Switches to the y axis when the torque already points along x either way, since a
            // parallel pair would give a zero cross product.
            arbitraryDirection = new Vector3(0, 1, 0);
        }

        // lever is a unit vector perpendicular to torque. A zero torque makes lever zero, so no
        // force is applied.
        Vector3 lever = OrthoNormalize(normalizedTorque, arbitraryDirection);

        // create torque vector
        Vector3 torqueVector = Vector3.Cross(0.5f * torque, lever);

        // The forces cancel, and their moment is 2 * lever × (0.5 * torque × lever). That reduces
        // to torque because lever has unit length and is perpendicular to it.
        thisRigidbody.AddForceAtPosition(torqueVector, position + lever);
        thisRigidbody.AddForceAtPosition(-torqueVector, position - lever);
    }
}
