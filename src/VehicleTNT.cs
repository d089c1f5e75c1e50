using UnityEngine;
using PathologicalGames;
using System.Collections.Generic;

public class VehicleTNT : VehicleBase, IExplosionDamage {

public DestructionProperties dest;

public Transform projector;

public float explosionRadius = 10;

public float explosionForce = 10;

#region EnableDisable
	public override void OnEnable(){
		base.OnEnable ();
		GameGUIController.ButtonPressed += ButtonPressed;
	}

	/// <summary>
	/// Detaches any load, hands the camera to the dummy vehicle, swaps this vehicle for pooled
	/// particles and pushes or chains every rigidbody within explosionRadius.
	/// </summary>
	public void MakeDestruction(){
		//release the load if it is connected
		Singleton<VehicleController>.Instance.ReleaseLoad(gameObject.GetComponent<LoadBase>());

		//determine all collider in sight
		var colliders = Physics.OverlapSphere(transform.position, explosionRadius);

		//set the camera to the dummy so we can choose a next vehicle
		Singleton<GameGUIController>.Instance.SetGUI(null, true);
		// The focused vehicle is deactivated before the camera moves to the dummy, so the old
		// vehicle stops taking input.
		Singleton<CameraController>.Instance.currentFocusVehicle.isActivated = false;
		Singleton<VehicleController>.Instance.SetDummy();
		Singleton<CameraController>.Instance.currentFocusVehicle = Singleton<VehicleController>.Instance.vehicleDummy;

		//make appear the destruction particles (remove vehicle and replace with particle destruction)
		gameObject.SetActive(false);
		myCarSelect.gameObject.SetActive(false);
		var partic = PoolManager.Pools["Particles"].Spawn(dest.particleName);
		partic.position = transform.position;
		partic.GetComponent<DestructionParticle>().MakeDestruction(dest);

		var spark = PoolManager.Pools["Particles"].Spawn("SparkExplosion");
		spark.position = transform.position;

		//send an explosion force to them, so they get destroyed or just get pushed away
		//once each, however many of their colliders are in range
		var reached = new List<Rigidbody>();
		for (int i =0; i < colliders.Length; i++){
			//get the rigidbody
			var rb = colliders[i].attachedRigidbody;
			//get the dummy vehicle
			//it might not be there, if the vehicle got destroyed
			if (rb != null && rb!= gameObject.GetComponent<Rigidbody>()
				&& rb.gameObject.name != "#VehicleDummy" && !reached.Contains(rb)){
				reached.Add(rb);
				//destroy the vehicle
				var explosionDamage = rb.gameObject.GetComponent<IExplosionDamage>();
				if (explosionDamage != null){
					// Destruction of neighbours is delayed by 0.1 seconds, so chained explosions
					// run one after another and not inside this loop.
					LeanTween.delayedCall(rb.gameObject, 0.1f, explosionDamage.MakeDestruction);
				}

				// Bodies tagged DontActivateButtons may still be destroyed but are never pushed.
				if (rb.tag != "DontActivateButtons"){
					rb.AddExplosionForce(explosionForce, transform.position, explosionRadius);
				}
			}
		}

	}

	void ButtonPressed(string pName){
		// Only the activated TNT vehicle reacts to Disconnect, and never once the level is
		// finished.
		if (pName == "Disconnect" && ! Singleton<MissionManager>.Instance.levelFinished && 
		    isActivated){
			MakeDestruction();
		}
	}

	public override void OnDisable(){
		base.OnDisable ();
		GameGUIController.ButtonPressed -= ButtonPressed;
	}

	public override void OnVehicleSelect(){
		if (isActivated){
			return;
		}

		if (! Singleton<MissionManager>.Instance.isShowingMessage){
			var spark = PoolManager.Pools["Particles"].Spawn("Spark");
			spark.position = cameraProperties.cameraFocusPoint.position;
		}
	}

	/// <summary>
	/// Base Awake is not called; only the rigidbody and camera focus point are set up here.
	/// </summary>
	public override void Awake(){
		rb = GetComponent<Rigidbody>();
		cameraProperties = gameObject.GetComponent<CameraFocusPoint>();
	}

	public override void Update(){
		projector.transform.position = transform.position + Vector3.up  * 1f;
		projector.transform.LookAt(transform);

		// The projector shows whenever the focused vehicle has this exact type, so every TNT
		// vehicle lights up when any one of them is focused.
		if (Singleton<CameraController>.Instance.currentFocusVehicle.GetType() == GetType()){
			projector.gameObject.SetActive(true);
		}
		else{
			projector.gameObject.SetActive(false);
		}
	}

	#endregion

	/// <summary>
	/// Left empty so the base driving physics and collision handling never run for this vehicle.
	/// </summary>
	public override void FixedUpdate(){
		
		
	}

	public override void OnCollisionEnter(Collision collision){

	}




}
