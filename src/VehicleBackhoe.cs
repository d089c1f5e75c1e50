/*
 * Controls a backhoe arm driven by four configurable joints. Each physics step while activated,
 * held buttons shift one joint's target X angle by 0.5 degrees and write it as targetRotation. A
 * Mode button from the game GUI toggles crane mode, which swaps the steering controls for a
 * digital joystick and up, down, plus and minus buttons. Base vehicle logic runs first in each
 * lifecycle override.
 */
using UnityEngine;

public class VehicleBackhoe : VehicleBase {

	public ConfigurableJoint h; 
	public ConfigurableJoint s;
	public ConfigurableJoint s2;
	public ConfigurableJoint s3;

	private float gabelAngle;
	private float schaufelAngle;
	private float schaufelAngle2;
	private float schaufelAngle3;
	private bool craneMode;

    public override void Awake()
    {
        base.Awake();
      // GetComponentsInChildren includes this object's own rigidbody, so every body gets 100
      // solver iterations and angular velocity capped at 1 rad/s.
      Rigidbody[] rigidbodys = gameObject.GetComponentsInChildren<Rigidbody>();
      foreach (Rigidbody c in rigidbodys)
      {
        c.solverIterationCount = 100;
        c.maxAngularVelocity = 1;
      }

    }
    public override void Start()
    {
        base.Start();
         // Starting targets for the three clamped joints. h gets no target until the first
         // activated physics step, which uses gabelAngle's default of 0.
         schaufelAngle = -45;
	     schaufelAngle2 = 90;
		schaufelAngle3 = 45;
        s.targetRotation = Quaternion.Euler(schaufelAngle, 0, 0);
		s2.targetRotation = Quaternion.Euler(schaufelAngle2, 0, 0);
		s3.targetRotation = Quaternion.Euler(schaufelAngle3, 0, 0);
    }
    public override void Update()
    {
		base.Update();
        if (isActivated)
        {
        }
    }
   public override void OnVehicleSelect()
   {
       base.OnVehicleSelect();
       // Re-applies the stored mode so the GUI matches this backhoe each time it is selected.
       SetMode(craneMode);
   }

   public override void OnEnable()
   {
       base.OnEnable();
       // Subscribed only while enabled, so a disabled backhoe ignores GUI buttons.
       GameGUIController.ButtonPressed += ButtonPressed;
   }

   public override void OnDisable()
   {
       base.OnDisable();
       GameGUIController.ButtonPressed -= ButtonPressed;
   }
   private void ButtonPressed(string pName)
   {
       if (pName == "Mode" && isActivated)
       {
           // Only the active backhoe toggles.
           craneMode =!craneMode;
           SetMode(craneMode);
       }
   }
   private void SetMode(bool pMode)
   {
       // The mode button shows in both modes. In crane mode the regular steering, alternative or
       // analog, is hidden and the digital controls are shown, and the else branch reverses each
       // of these.
       Singleton<GameGUIController>.Instance.modeButton.SetActive(true);
       if (pMode)
       {
           if (GameManager.Instance().alternativeSteering)
			   Singleton<GameGUIController>.Instance.SetAlternativeSteering(false, false);
           else
               Singleton<GameGUIController>.Instance.leftAnalogJoystick.SetActive(false);

            Singleton<GameGUIController>.Instance.leftDigitalJoystick.SetActive(true);
            Singleton<GameGUIController>.Instance.upButton.SetActive(true);
            Singleton<GameGUIController>.Instance.downButton.SetActive(true);
            Singleton<GameGUIController>.Instance.plusButton.SetActive(true);
            Singleton<GameGUIController>.Instance.minusButton.SetActive(true);
       }
       else
       {
           if (GameManager.Instance().alternativeSteering)
			   Singleton<GameGUIController>.Instance.SetAlternativeSteering(true, false);
           else
               Singleton<GameGUIController>.Instance.leftAnalogJoystick.SetActive(true);

           Singleton<GameGUIController>.Instance.leftDigitalJoystick.SetActive(false);
           Singleton<GameGUIController>.Instance.upButton.SetActive(false);
           Singleton<GameGUIController>.Instance.downButton.SetActive(false);
           Singleton<GameGUIController>.Instance.plusButton.SetActive(false);
           Singleton<GameGUIController>.Instance.minusButton.SetActive(false);

       }
   }
  
	

   public override void FixedUpdate()
   {
       base.FixedUpdate();
       // Inactive vehicles still run the base step but ignore arm input.
       if (!isActivated)
           return;


       if (UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetButton("Digital_Left"))
       {
           // h is not clamped, so holding a button keeps moving its target without bound. The
           // other three joints stop at their joint's angular X limits.
           gabelAngle +=0.5f;
       }
       if (UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetButton("Digital_Right"))
       {
           gabelAngle -= 0.5f;
       }

       h.targetRotation = Quaternion.Euler(gabelAngle,0,0);

       if (UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetButton("Digital_Down"))
       {
           // At a 0.02 s fixed step, 0.5 degrees per step is 25 degrees per second. From -45, ten
           // steps of Digital_Down reach -40 unless highAngularXLimit is lower.
           schaufelAngle += 0.5f;
           if (schaufelAngle > s.highAngularXLimit.limit)
             schaufelAngle = s.highAngularXLimit.limit;
       }
       if (UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetButton("Digital_Up"))
       {
           schaufelAngle -= 0.5f;
           if (schaufelAngle < s.lowAngularXLimit.limit)
             schaufelAngle = s.lowAngularXLimit.limit;
       }
       s.targetRotation = Quaternion.Euler(schaufelAngle, 0, 0);
       if (UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetButton("Down"))
       {
           schaufelAngle2 += 0.5f;
           if (schaufelAngle2 > s2.highAngularXLimit.limit)
             schaufelAngle2 = s2.highAngularXLimit.limit;
       }
       if (UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetButton("Up"))
       {
           schaufelAngle2 -= 0.5f;
           if (schaufelAngle2 < s2.lowAngularXLimit.limit)
             schaufelAngle2 = s2.lowAngularXLimit.limit;
       }
       s2.targetRotation = Quaternion.Euler(schaufelAngle2, 0, 0);
       // Minus raises and Plus lowers this angle, just as Down and Up do for s2.
       if (UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetButton("Minus"))
       {
           schaufelAngle3 += 0.5f;
           if (schaufelAngle3 > s3.highAngularXLimit.limit)
             schaufelAngle3 = s3.highAngularXLimit.limit;
       }
       if (UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetButton("Plus"))
       {
           schaufelAngle3 -= 0.5f;
           if (schaufelAngle3 < s3.lowAngularXLimit.limit)
             schaufelAngle3 = s3.lowAngularXLimit.limit;
       }
       s3.targetRotation = Quaternion.Euler(schaufelAngle3, 0, 0);
   }


}
