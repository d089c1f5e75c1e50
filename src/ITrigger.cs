using UnityEngine;

/// <summary>
/// Receives the trigger events that a ConnectTrigger forwards from a vehicle part.
/// </summary>
public interface ITrigger
{
	void OnTriggerEnterVehicle(Collider other);
	void OnTriggerStayVehicle(Collider other);
	void OnTriggerExitVehicle(Collider other);
}
