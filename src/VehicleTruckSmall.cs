/*
 * Small truck that subscribes to the GUI button event while enabled and otherwise hands its
 * lifecycle calls to VehicleBase; its trigger and button handlers do nothing.
 */
using UnityEngine;
using PathologicalGames;
using DarkTonic.MasterAudio;

public class VehicleTruckSmall : VehicleBase, ITrigger{

	public Transform connect;

	[HideInInspector]
	public LoadTruck currentLoad;

	#region EnableDisable

	public override void OnEnable(){
		base.OnEnable ();
		GameGUIController.ButtonPressed += ButtonPressed;
	}


	/// <summary>
	/// Unsubscribing here matches the subscription in OnEnable, so a disabled truck gets no button
	/// events and the static event keeps no reference to it.
	/// </summary>
	public override void OnDisable(){
		base.OnDisable ();
		GameGUIController.ButtonPressed -= ButtonPressed;
	}

	#endregion

	#region TriggerCollision

	public void OnTriggerEnterVehicle(Collider other){
		
	}

	public void OnTriggerStayVehicle(Collider other){
		
	}

	public void OnTriggerExitVehicle(Collider other){
		
	}

	#endregion

	private void ButtonPressed(string pName){
		
	}

	public override void Awake(){
		base.Awake ();
	}
	
	public override void Start(){
		base.Start ();
	}

	public override void Update(){
		base.Update ();
		if (isActivated){
		}
		
	}
	
	public override void FixedUpdate(){

		base.FixedUpdate ();
		
		if (! isActivated){
			return;
		}
		
	}


}
