using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs the level's missions in order: shows each briefing, moves on when every target of the
/// current mission is full, and finishes or fails the level.
/// </summary>
public class MissionManager : Singleton<MissionManager>
{
	public List<MissionEntry> missions = new List<MissionEntry>();
	public MissionBase currentMission;
	/// <summary>
	/// Time limit in seconds; 0 is untimed. GameGUIController runs the clock; it stops at the
	/// level's end, when this is set to 0.
	/// </summary>
	public float time;
	public bool showCarSelects;
	public bool isShowingMessage;
	public bool levelFailed;
	public bool levelFinished;
	public float failDelay = 1f;

	int missionIndex;

	void OnEnable()
	{
		GameGUIController.ButtonPressed += ButtonPressed;
	}

	void OnDisable()
	{
		GameGUIController.ButtonPressed -= ButtonPressed;
	}

	void Start()
	{
		if (missions.Count > 0)
		{
			ShowMission(0);
		}
	}

	void Update()
	{
		// Catches targets that were already full when their mission's briefing was closed.
		if (!isShowingMessage)
		{
			CheckMissions();
		}
	}

	/// <summary>
	/// The mission button shows the current briefing again.
	/// </summary>
	void ButtonPressed(string pName)
	{
		if (pName == "Mission" && !isShowingMessage && !levelFailed && !levelFinished && currentMission != null)
		{
			ShowMission(missionIndex);
		}
	}

	/// <summary>
	/// Takes control from the player and shows the briefing while the camera flies to the first
	/// target; PopUpManager.CancelMissionAnimation hands control back.
	/// </summary>
	void ShowMission(int pIndex)
	{
		missionIndex = pIndex;
		currentMission = missions[pIndex].mission;
		StopVehicle();
		CameraController cameraController = Singleton<CameraController>.Instance;
		// A wrecked vehicle (DeactivateVehicle) is not handed back.
		if (currentMission.selectVehicle != null && currentMission.selectVehicle.canBeActivated)
		{
			cameraController.currentFocusVehicle = currentMission.selectVehicle;
		}
		cameraController.autoMode = false;
		CameraFocusPoint focus = currentMission.targets.Length > 0 && currentMission.targets[0] != null ? currentMission.targets[0].GetComponent<CameraFocusPoint>() : null;
		if (focus != null)
		{
			cameraController.transform.rotation = Quaternion.LookRotation(-focus.cameraOffset);
			LeanTween.move(cameraController.gameObject, CameraController.CameraFocusPointToVector3(focus), 1f).setEase(LeanTweenType.easeInOutSine);
		}
		Singleton<GameGUIController>.Instance.missionButton.SetActive(false);
		Singleton<PopUpManager>.Instance.MakePopUp(currentMission);
		isShowingMessage = true;
	}

	void StopVehicle()
	{
		Singleton<GameGUIController>.Instance.SetGUI(null);
		VehicleBase vehicle = Singleton<CameraController>.Instance.currentFocusVehicle;
		if (vehicle != null)
		{
			vehicle.isActivated = false;
			vehicle.OnVehicleDeSelect();
		}
	}

	public void SetMissionChanged(TargetBase pTarget)
	{
		CheckMissions();
	}

	/// <summary>
	/// When the current mission is complete, the next briefing shows, or after the last the level
	/// is finished and its stars stored.
	/// </summary>
	public void CheckMissions()
	{
		if (levelFailed || levelFinished || currentMission == null || !currentMission.IsComplete())
		{
			return;
		}
		if (missionIndex + 1 < missions.Count)
		{
			ShowMission(missionIndex + 1);
			return;
		}
		levelFinished = true;
		time = 0;
		StopVehicle();
		GameManager.Instance().SetCurrentStars(Singleton<LevelManager>.Instance.levelStars);
		Singleton<PopUpManager>.Instance.MakeSuccessPopUp();
	}

	/// <summary>
	/// Fails the level once; the failure panel shows after failDelay seconds.
	/// </summary>
	public void MakeLevelFailedDelay(FAILREASON pReason)
	{
		if (levelFailed || levelFinished)
		{
			return;
		}
		levelFailed = true;
		time = 0;
		StopVehicle();
		StartCoroutine(ShowFailed(pReason));
	}

	IEnumerator ShowFailed(FAILREASON pReason)
	{
		yield return new WaitForSeconds(failDelay);
		Singleton<PopUpManager>.Instance.MakeSuccessFailed(pReason);
	}

	public int GetMissionNumber(MissionBase pMission)
	{
		return missions.FindIndex(m => m.mission == pMission) + 1;
	}

	public int GetMissionCount()
	{
		return missions.Count;
	}
}
