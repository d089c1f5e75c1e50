/*
 * Pressure-pad trigger that turns on when a vehicle enters and turns off when the last one leaves,
 * unless staysOn latches it after the first press. Each change pushes the new state to every
 * receiver's IButton, swaps the red and green objects and plays a sound.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

public class ButtonBase : MonoBehaviour, ITrigger
{
	public bool staysOn = false;
	public GameObject red;
	public GameObject green;

	[HideInInspector]
	public bool activated;

	public GameObject[] receivers;

	int inCount;
	bool hasBeenActivated;

	public void OnTriggerEnterVehicle(Collider other)
	{
		if(other.tag == "DontActivateButtons")return;
		if(hasBeenActivated && staysOn)return;

		// inCount tracks overlapping vehicles so that only the first entry activates. For example,
		// two vehicles enter (0→1→2); the first exit only drops the count to 1, and the second
		// exit, seen at 1, switches the button off.
		if(inCount == 0)
		{
			hasBeenActivated = true;
			activated = true;
			SetVisual(true);
		}
		inCount++;
	}

	public void OnTriggerStayVehicle(Collider other)
	{

	}

	public void OnTriggerExitVehicle(Collider other)
	{
		if(other.tag == "DontActivateButtons")return;
		
		if(!staysOn)
		{
			if(inCount == 1)
			{
				activated = false;
				SetVisual(false);
			}
		}
		inCount--;
	}

	void SendReceiver(bool pState)
	{
		// Every receiver entry must carry an IButton component.
		for(int i = 0; i < receivers.Length; i++)
		{
			receivers[i].GetComponent<IButton>().SetButtonReceiver(pState);
		}
	}

	void OnDrawGizmos()
	{
		for(int i = 0; i < receivers.Length; i++)
		{
			Gizmos.color = Color.green;
			if(receivers[i] != null)
			{
				Gizmos.DrawLine(transform.position, receivers[i].transform.position);
			}
			
		}
	}

	void SetVisual(bool pState)
	{
		SendReceiver(pState);
		if(pState)
		{
			red.SetActive(false);
			green.SetActive(true);
			MasterAudio.PlaySound("BleepBlop", 0.75f);
		}
		else
		{
			red.SetActive(true);
			green.SetActive(false);
			MasterAudio.PlaySound("BleepBlopLo", 0.75f);
		}
	}
}
