/*
 * Drives the in-game touch GUI: it shows or hides control buttons from a per-vehicle
 * GameGUIConfig, creates canvas markers that follow vehicles, loads and targets, runs the mission
 * countdown clock, and relays joystick and button input to listeners through static events.
 * Selecting a vehicle passes that vehicle's config to SetGUI, and RemoveGUI clears it and returns
 * camera focus to the placeholder vehicle. Each frame Update pulses the mission button while the
 * placeholder is focused and counts the clock down, failing the level for time when it reaches
 * zero. The alternative-steering setting swaps the analog joystick for an alternative control set
 * and moves the bottom-left controls.
 */
using UnityEngine;
using System.Collections;
using UnityStandardAssets.CrossPlatformInput;
using UnityEngine.UI;
using Zenvavex;

/// <summary>
/// One flag per on-screen control; SetGUI copies each flag to the active state of the matching
/// button object.
/// </summary>
[System.Serializable]
public class GameGUIConfig{
	public bool leftAnalogJoystick;
	public bool upButton;
	public bool downButton;
	public bool leftButton;
	public bool rightButton;
	public bool grabButton;
	public bool releaseButton;
	public bool connectButton;
	public bool disconnectButton;
	public bool leftDigitalJoystick;
	public bool modeButton;
	public bool plusButton;
	public bool minusButton;
}

public class GameGUIController : Singleton<GameGUIController> {

	public delegate void GUIAction();
	public delegate void GUIActionBool(bool pState);
	public delegate void GUIActionFloat(float pValue);
	public delegate void GUIActionString(string pString);

	/// <summary>
	/// Static, so listeners subscribe without a reference to the instance; the Set methods below
	/// raise them only when at least one listener is attached.
	/// </summary>
	public static event GUIActionBool LeftJoyStickActive;
	public static event GUIActionFloat LeftJoyStickHorizontal;
	public static event GUIActionFloat LeftJoyStickVertical;
	public static event GUIActionString ButtonPressed;

	[HideInInspector]
	public GameGUIConfig currentGameConfig;

	public GameObject leftButton;
	public GameObject rightButton;
	public GameObject leftAnalogJoystick;
	public GameObject upButton;
	public GameObject downButton;
	public GameObject releaseButton;
	public GameObject modeButton;
	public GameObject plusButton;
	public GameObject minusButton;
	public GameObject grabButton;
	public GameObject touchControl;
	public GameObject connectButton;
	public GameObject disconnectButton;
	public GameObject leftDigitalJoystick;
	public GameObject missionButton;
	public GameObject pauseButton;
	public GameObject repeatButton;
	public GameObject stars;

	//arrows
	public Image joystickLeftDirection;

	public Transform markers;
	public Transform targetMarkers;
	public GameObject genericMarker;
	public GameObject markerPrefab;
	public GameObject grabbableLoadPrefab;
	public GameObject explosionLoadPrefab;

	/// <summary>
	/// Cached once in Awake; the ScreenScale property below recomputes the same ratio on every
	/// read.
	/// </summary>
	[HideInInspector]
	public float screenScale = 0;
	public CanvasScaler canvasScaler;
	public Canvas canvas;

	public GameObject clock;
	public Text clockTime;
	public float time;
	public bool clockBlinking;
	public IEnumerator clockBlinkFunction;
	
	public Image missionButtonImage;
	private bool missionButtonAnimationActive;

	public GameObject FPS;

	/// <summary>
	/// Screen width over the scaler's reference width, e.g. 1080 pixels over a 1920 reference gives
	/// 0.5625; Joystick scales its movement range by this.
	/// </summary>
	public float ScreenScale {
		get{
			return Screen.width/canvasScaler.referenceResolution.x;
		}
	}
	public override void Awake() {
		base.Awake();
		screenScale = Screen.width/canvasScaler.referenceResolution.x;
		// The coroutine object is created once so that StopCoroutine can later be given the same
		// instance.
		clockBlinkFunction = MakeClockBlink();
		FPS.SetActive(GameManager.Instance().DEBUGMODE);
	}

	public GameObject[] alternativeControls;
	public RectTransform leftBottomControls;
	/// <summary>
	/// Anchored y of the bottom-left controls for the alternative and the normal layout.
	/// </summary>
	float alternativeControlY = 474f;
	float normalControlY = 278f;

	/// <summary>
	/// The focused vehicle is deactivated while it is still the focus; only then does focus move to
	/// the placeholder vehicle.
	/// </summary>
	public void RemoveGUI(){
		SetGUI (null);
		CameraController.Instance.currentFocusVehicle.isActivated = false;
		VehicleController.Instance.SetDummy ();
		CameraController.Instance.currentFocusVehicle = VehicleController.Instance.vehicleDummy;
		touchControl.SetActive (true);
	}

	/// <summary>
	/// pAlternativePosition picks the row height independently of pActive, so SetGUI with null
	/// hides the alternative controls yet leaves the raised position.
	/// </summary>
	public void SetAlternativeSteering(bool pActive, bool pAlternativePosition = true){
		foreach (GameObject item in alternativeControls) {
			item.SetActive(pActive);
		}
		Vector2 position = leftBottomControls.anchoredPosition;
		position.y = pAlternativePosition ? alternativeControlY : normalControlY;
		leftBottomControls.anchoredPosition = position;
	}

	/// <summary>
	/// Applies a changed steering setting to a GUI already on screen, swapping only when the
	/// control being replaced is visible; alternativeControls needs at least one element.
	/// </summary>
	public void CheckAlternativeSteering(){
		if (GameManager.Instance().alternativeSteering) {
			if(leftAnalogJoystick.activeSelf){
				SetAlternativeSteering(true);
				leftAnalogJoystick.SetActive(false);
			}
		}else{
			if(alternativeControls[0].activeSelf){
				SetAlternativeSteering(false, false);
				leftAnalogJoystick.SetActive(true);
			}
		}
	}

	/// <summary>
	/// A null config hides the vehicle controls and returns early, leaving the mission, pause,
	/// repeat and star elements as they were; activateVehicle is not read.
	/// </summary>
	public void SetGUI(GameGUIConfig pGUI, bool activateVehicle = true){
		currentGameConfig = pGUI;
		if (pGUI == null) {
			SetAlternativeSteering(false);
			leftAnalogJoystick.SetActive(false);
			upButton.SetActive(false);
			downButton.SetActive(false);
			leftButton.SetActive(false);
			rightButton.SetActive(false);
			grabButton.SetActive(false);
			connectButton.SetActive(false);
			disconnectButton.SetActive(false);
			leftDigitalJoystick.SetActive(false);
			releaseButton.SetActive(false);
			modeButton.SetActive(false);
			plusButton.SetActive(false);
			minusButton.SetActive(false);
			return;
		}
		// With alternative steering, the config's analog joystick flag decides whether the
		// alternative controls appear, and the joystick object itself is left as it was.
		if (GameManager.Instance().alternativeSteering) {
			SetAlternativeSteering(pGUI.leftAnalogJoystick);
		}else{
			leftAnalogJoystick.SetActive(pGUI.leftAnalogJoystick);
			SetAlternativeSteering(false, false);
		}
		upButton.SetActive(pGUI.upButton);
		downButton.SetActive(pGUI.downButton);
		grabButton.SetActive(pGUI.grabButton);
		leftButton.SetActive(pGUI.leftButton);
		rightButton.SetActive(pGUI.rightButton);
		connectButton.SetActive(pGUI.connectButton);
		disconnectButton.SetActive(pGUI.disconnectButton);
		leftDigitalJoystick.SetActive(pGUI.leftDigitalJoystick);
		releaseButton.SetActive(pGUI.releaseButton);
		modeButton.SetActive(pGUI.modeButton);
		plusButton.SetActive(pGUI.plusButton);
		minusButton.SetActive(pGUI.minusButton);

		missionButton.SetActive(true);
		stars.SetActive(true);
		pauseButton.SetActive(true);
		repeatButton.SetActive(true);

		// UpdateButtons runs on each button after its active state is set, including every
		// ButtonControl under the digital joystick.
		ButtonControl [] buttons = leftDigitalJoystick.GetComponentsInChildren<ButtonControl>();
		foreach (ButtonControl item in buttons) {
			item.UpdateButtons();
		}

		upButton.GetComponent<ButtonControl>().UpdateButtons();
		downButton.GetComponent<ButtonControl>().UpdateButtons();
		leftButton.GetComponent<ButtonControl>().UpdateButtons();
		rightButton.GetComponent<ButtonControl>().UpdateButtons();
		grabButton.GetComponent<ButtonControl>().UpdateButtons();
		connectButton.GetComponent<ButtonControl>().UpdateButtons();
		disconnectButton.GetComponent<ButtonControl>().UpdateButtons();
		releaseButton.GetComponent<ButtonControl>().UpdateButtons();
		modeButton.GetComponent<ButtonControl>().UpdateButtons();
		plusButton.GetComponent<ButtonControl>().UpdateButtons();
		minusButton.GetComponent<ButtonControl>().UpdateButtons();
		missionButton.GetComponent<ButtonControl>().UpdateButtons();
	}

	/// <summary>
	/// The marker is parented under markers with its scale reset to one, and the vehicle keeps a
	/// reference to its CarSelect.
	/// </summary>
	public void MakeMarker(VehicleBase pVehicle){
		GameObject marker = GameObject.Instantiate(markerPrefab);
		marker.GetComponent<RectTransform>().SetParent(markers);
		marker.transform.localScale = Vector3.one;
		CarSelect cs = marker.GetComponent<CarSelect>();
		cs.followCar = pVehicle;
		cs.canvas = GetComponent<Canvas>();
		pVehicle.myCarSelect = cs;
	}

	/// <summary>
	/// If the load's transform carries a CameraFocusPoint, the marker tracks that component's focus
	/// point instead of the transform itself.
	/// </summary>
	public void MakeExplosionMarker(Transform pTransform){
		GameObject marker = GameObject.Instantiate(explosionLoadPrefab);
		marker.GetComponent<RectTransform>().SetParent(markers);
		marker.transform.localScale = Vector3.one;
		CameraFocusPoint cameraFocusPoint = pTransform.gameObject.GetComponent<CameraFocusPoint>();
		GrabbableLoad gl = marker.GetComponent<GrabbableLoad>();
		if(cameraFocusPoint == null){
			gl.focusPoint = pTransform;
		}else{
			gl.focusPoint = cameraFocusPoint.cameraFocusPoint.transform;
		}
		gl.canvas = GetComponent<Canvas>();
	}

	/// <summary>
	/// Same steps as MakeExplosionMarker, using the grabbable load prefab.
	/// </summary>
	public void MakeLoadMarker(Transform pTransform){
		GameObject marker = GameObject.Instantiate(grabbableLoadPrefab);
		marker.GetComponent<RectTransform>().SetParent(markers);
		marker.transform.localScale = Vector3.one;
		CameraFocusPoint cameraFocusPoint = pTransform.gameObject.GetComponent<CameraFocusPoint>();
		GrabbableLoad gl = marker.GetComponent<GrabbableLoad>();
		if(cameraFocusPoint == null){
			gl.focusPoint = pTransform;
		}else{
			gl.focusPoint = cameraFocusPoint.cameraFocusPoint.transform;
		}
		gl.canvas = GetComponent<Canvas>();
	}

	/// <summary>
	/// Target markers go under targetMarkers; GenericMarker decides each frame whether to show
	/// itself.
	/// </summary>
	public void MakeGenericMarker(Transform pTransform){
		GameObject marker = GameObject.Instantiate(genericMarker);
		marker.GetComponent<RectTransform>().SetParent(targetMarkers);
		marker.transform.localScale = Vector3.one;
		GenericMarker gm = marker.GetComponent<GenericMarker>();
		gm.followTransform = pTransform;
		gm.canvas = GetComponent<Canvas>();
	}

	public void SetConfig (GameGUIConfig pConfig){
		
	}

	public void Update () {
		// The flag makes each branch run once per change of focus, so the tween starts or is
		// cancelled only on transitions; the button scales between 1 and 1.2 every 0.75 seconds
		// after a 0.5 second delay.
		if (CameraController.Instance.currentFocusVehicle == VehicleController.Instance.vehicleDummy && !missionButtonAnimationActive) {
			missionButtonAnimationActive = true;
			LeanTween.cancel(missionButton);
			LeanTween.value(missionButton,SetScale, 1f, 1.2f, 0.75f).setLoopPingPong().setEase(LeanTweenType.easeInOutSine).setDelay(0.5f);
		}
		if (CameraController.Instance.currentFocusVehicle != VehicleController.Instance.vehicleDummy && missionButtonAnimationActive) {
			LeanTween.cancel(missionButton);
			SetScale(1f);
			missionButtonAnimationActive = false;
		}


		// The clock runs only while the mission has a time limit, no message is shown and the game
		// is not paused, and it only decreases in camera auto mode.
		if (MissionManager.Instance.time != 0 && !MissionManager.Instance.isShowingMessage && !PopUpManager.Instance.isPaused) {
			if(time > 0f){
				if(CameraController.Instance.autoMode)
					time -= Time.deltaTime*Time.timeScale;
				if(time <0){
					time = 0;
				}
				// Minutes and seconds are zero-padded to two digits, so 65.4 seconds shows as
				// 01:05.
				System.TimeSpan t = System.TimeSpan.FromSeconds(time);

				string minutes =  t.Minutes.ToString ();
				if(minutes.Length == 1){
					minutes = "0"+minutes;
				}

				string seconds = t.Seconds.ToString ();
				if(seconds.Length == 1){
					seconds = "0"+seconds;
				}

				clockTime.text = string.Format("{0}:{1}", minutes, seconds);
			}else{
				// Zeroing the mission time makes the outer condition false on later frames, so the
				// failure is raised once.
				MissionManager.Instance.time = 0;
				Debug.Log("TIME UP");
				if(clockBlinking){
					clockBlinking = false;
					StopCoroutine(clockBlinkFunction);
					clockTime.gameObject.SetActive(true);
				}
				MissionManager.Instance.MakeLevelFailedDelay(FAILREASON.TIME);
			}


		}
	}

	IEnumerator MakeClockBlink(){
		while(true){
			clockTime.gameObject.SetActive(!clockTime.gameObject.activeSelf);
			yield return new WaitForSeconds(0.2f);
		}
	}

	public void Start () {
		// Without a time limit the clock is hidden and time is set to 1 so it does not read as
		// expired.
		if (MissionManager.Instance.time == 0) {
			clock.SetActive(false);
			time = 1f;
		}else{
			clock.SetActive(true);
			time = MissionManager.Instance.time;

		}
	}

	/// <summary>
	/// LeanTween callback that sets the mission button image's x and y scale together, keeping z.
	/// </summary>
	void SetScale(float pValue){
		Vector3 scale = missionButtonImage.rectTransform.localScale;
		scale.x = scale.y = pValue; 
		missionButtonImage.rectTransform.localScale = scale;
	}

	/// <summary>
	/// Same pattern for the z rotation, in degrees.
	/// </summary>
	void SetRotation(float pAngle){
		Vector3 angles = missionButtonImage.rectTransform.localEulerAngles;
		angles.z = pAngle; 
		missionButtonImage.rectTransform.localEulerAngles = angles;
	}
	/// <summary>
	/// Each Set method forwards its value to the matching static event; Joystick calls the
	/// horizontal and vertical ones.
	/// </summary>
	public void ButtonPressedSet(string pName){
		if (ButtonPressed != null) {
			ButtonPressed(pName);
		}
	}
	public void LeftJoyStickActiveSet(bool pState){
		if (LeftJoyStickActive != null) {
			LeftJoyStickActive(pState);
		}
	}
	public void LeftJoyStickHorizontalSet(float pValue){
		if (LeftJoyStickHorizontal != null) {
			LeftJoyStickHorizontal(pValue);
		}
	}
	public void LeftJoyStickVerticalSet(float pValue){
		if (LeftJoyStickVertical != null) {
			LeftJoyStickVertical(pValue);
		}
	}
}
