using UnityEngine;
using UnityEngine.EventSystems;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// An on-screen control. A press holds the CrossPlatformInput virtual button of the GameObject's
/// name and sends the name to the vehicles through GameGUIController; a release
/// lets it go. On the analog stick it reports the stick held and passes the pointer to Joystick.
/// </summary>
public class ButtonControl : MonoBehaviour
{
	public bool isPressed;

	Joystick Stick
	{
		get { return GetComponentInChildren<Joystick>(true); }
	}

	public void OnPointerDown(PointerEventData pData)
	{
		if (isPressed)
		{
			return;
		}
		isPressed = true;
		Joystick stick = Stick;
		if (stick != null)
		{
			stick.OnPointerDownSet(pData);
			Singleton<GameGUIController>.Instance.LeftJoyStickActiveSet(true);
			return;
		}
		CrossPlatformInputManager.SetButtonDown(gameObject.name);
		Singleton<GameGUIController>.Instance.ButtonPressedSet(gameObject.name);
	}

	public void OnDrag(PointerEventData pData)
	{
		Joystick stick = Stick;
		if (isPressed && stick != null)
		{
			stick.OnDragSet(pData);
		}
	}

	public void OnPointerUp(PointerEventData pData)
	{
		if (!isPressed)
		{
			return;
		}
		isPressed = false;
		Joystick stick = Stick;
		if (stick != null)
		{
			if (Singleton<GameGUIController>.Instance != null)
			{
				stick.OnPointerUpSet();
				Singleton<GameGUIController>.Instance.LeftJoyStickActiveSet(false);
			}
			return;
		}
		CrossPlatformInputManager.SetButtonUp(gameObject.name);
	}

	/// <summary>
	/// After the layout changed: a button hidden while held is released.
	/// </summary>
	public void UpdateButtons()
	{
		if (!gameObject.activeInHierarchy)
		{
			OnPointerUp(null);
		}
	}

	void OnDisable()
	{
		OnPointerUp(null);
	}
}
