using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// World carousel of the main menu: the menu camera follows the point of the current world, and a
/// horizontal swipe across the menu steps one world toward the swipe.
/// </summary>
public class TouchControlMenuSwipe : Singleton<TouchControlMenuSwipe>, IBeginDragHandler, IDragHandler
{
	public int currentWorld = 1;
	public Transform[] worldPoints;
	public CameraControllerMenu cameraControllerMenu;
	// How far (pixels) the finger moves sideways before the swipe counts.
	private const float SWIPEDISTANCE = 100;

	private bool swiped;

	private void Start()
	{
		SetWorldDirect(GameManager.Instance().currentWorld);
	}

	public void OnBeginDrag(PointerEventData pData)
	{
		swiped = false;
	}

	/// <summary>
	/// One step a swipe: a drag to the left brings the next world, to the right the previous one;
	/// the camera eases there.
	/// </summary>
	public void OnDrag(PointerEventData pData)
	{
		float distance = pData.position.x - pData.pressPosition.x;
		if (swiped || Mathf.Abs(distance) < SWIPEDISTANCE)
		{
			return;
		}
		swiped = true;
		SetWorld(currentWorld - (int)Mathf.Sign(distance), false);
	}

	/// <summary>
	/// Jumps to a world (1-based) without animation and updates its lock state.
	/// </summary>
	public void SetWorldDirect(int pWorld)
	{
		SetWorld(pWorld, true);
	}

	private void SetWorld(int pWorld, bool pDirect)
	{
		currentWorld = Mathf.Clamp(pWorld, 1, GameManager.WORLDCOUNT);
		GameManager.Instance().currentWorld = currentWorld;
		if (cameraControllerMenu != null && worldPoints != null && currentWorld <= worldPoints.Length)
		{
			cameraControllerMenu.followPoint = worldPoints[currentWorld - 1];
			if (pDirect)
			{
				cameraControllerMenu.SetCameraPositionDirect(cameraControllerMenu.followPoint);
			}
		}
		if (Singleton<Locker>.Instance != null)
		{
			Singleton<Locker>.Instance.UpdateLocker(currentWorld);
		}
	}
}
