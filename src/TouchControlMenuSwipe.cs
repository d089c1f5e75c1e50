using UnityEngine;

/// <summary>
/// World carousel of the main menu: the menu camera follows the point of the current world.
/// </summary>
public class TouchControlMenuSwipe : Singleton<TouchControlMenuSwipe>
{
	public int currentWorld = 1;
	public Transform[] worldPoints;
	public CameraControllerMenu cameraControllerMenu;

	/// <summary>
	/// Jumps to a world (1-based) without animation and updates its lock state.
	/// </summary>
	public void SetWorldDirect(int pWorld)
	{
		currentWorld = Mathf.Clamp(pWorld, 1, GameManager.WORLDCOUNT);
		GameManager.Instance().currentWorld = currentWorld;
		if (cameraControllerMenu != null && worldPoints != null && currentWorld <= worldPoints.Length)
		{
			cameraControllerMenu.followPoint = worldPoints[currentWorld - 1];
			cameraControllerMenu.SetCameraPositionDirect(cameraControllerMenu.followPoint);
		}
		if (Singleton<Locker>.Instance != null)
		{
			Singleton<Locker>.Instance.UpdateLocker(currentWorld);
		}
	}
}
