using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The setup the test classes share: a fresh run of the host's scenes and what the stand-ins report.</summary>
static class TestRun
{
	public static readonly List<string> reports = new List<string>();

	static TestRun()
	{
		Engine.Reported += reports.Add;
	}

	/// <summary>A fresh run with an empty saved game; pExtra adds the test's objects to the level scene.</summary>
	public static void Fresh(Action<LevelScene> pExtra = null)
	{
		SceneKit.Install();
		Engine.Reset();
		SceneKit.OnLevel = pExtra;
	}

	/// <summary>A fresh run straight into Level_world_level with crew pCrew; pSetup prepares the saved game.</summary>
	public static LevelScene Load(int pWorld = 1, int pLevel = 1, Action<LevelScene> pExtra = null, int pCrew = 0, Action<GameManager> pSetup = null)
	{
		Fresh(pExtra);
		GameManager gm = GameManager.Instance();
		gm.currentWorld = pWorld;
		gm.currentLevel = pLevel;
		gm.currentCrewNumber = pCrew;
		pSetup?.Invoke(gm);
		reports.Clear();
		SceneManager.LoadScene(gm.GetCurrentLevelName());
		Engine.Step(1);
		return SceneKit.Level;
	}

	public static void NoErrors()
	{
		Assert.DoesNotContain(reports, r => r.StartsWith("error"));
	}

	/// <summary>How far the camera stands from where it follows pFocus.</summary>
	public static float Seen(CameraFocusPoint pFocus)
	{
		return Vector3.Distance(Camera.main.transform.position, pFocus.cameraFocusPoint.position + pFocus.cameraOffset * pFocus.cameraZoom);
	}

	public static bool Shown(string pName)
	{
		return Program.Find(pName).activeInHierarchy;
	}
}
