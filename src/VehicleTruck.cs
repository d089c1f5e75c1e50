/*
 * Truck that hooks a load with a ConfigurableJoint: entering a trigger named Connect records the
 * load, the next physics step while activated creates the joint at the connect point, and the
 * Disconnect button parks the load and destroys the joint. connectLock keeps a new joint from
 * forming until the truck leaves the Connect trigger. MyUpdate shows the GUI disconnect button
 * only while a joint exists.
 */
using UnityEngine;
using PathologicalGames;
using DarkTonic.MasterAudio;

public class VehicleTruck : VehicleBase, ITrigger{

	public Transform connect;

	[HideInInspector]
	public LoadTruck currentLoad;

	[HideInInspector]
	public ConfigurableJoint loadJoint;

	private bool connectLock;

	#region EnableDisable

	public override void OnEnable(){
		base.OnEnable ();
		GameGUIController.ButtonPressed += ButtonPressed;
	}


	public override void OnDisable(){
		base.OnDisable ();
		GameGUIController.ButtonPressed -= ButtonPressed;
	}

	#endregion

	#region TriggerCollision

	public void OnTriggerEnterVehicle(Collider other){
		if (other.name == "Connect"){
			// The connect sound plays only when nothing is held or pending, so it does not repeat
			// while a load is attached; a hooked load is kept.
			if (currentLoad == null && loadJoint == null && GameManager.Instance().useSound){
				MasterAudio.PlaySound("truckconnect");
			}
			if (loadJoint == null){
				currentLoad = other.gameObject.GetComponent<ConnectLoad>().load;
			}
		}
	}

	public void OnTriggerStayVehicle(Collider other){
		
		
	}

	public void OnTriggerExitVehicle(Collider other){
		if (other.name == "Connect"){
			// While a joint exists, the load and the lock are kept, so leaving the trigger while
			// towing does not drop the load.
			if (loadJoint != null){
				return;
			}

			if (currentLoad != null){
				currentLoad = null;
			}

			connectLock = false;

		}
	}

	#endregion

	private void ButtonPressed(string pName){
		if (pName == "Disconnect" && 
			! Singleton<MissionManager>.Instance.levelFinished &&
		    currentLoad != null){
			currentLoad.isParked = true;
			// Destroy removes the joint at the end of the frame; currentLoad stays set and
			// connectLock stays true, so no new joint forms until the truck exits the Connect
			// trigger.
			Destroy(loadJoint);
		}
	}

	private void CreateJoint(LoadTruck pLoad){

		if (pLoad == null){
			return;
		}

		currentLoad = pLoad;

		//unpark the load
		pLoad.isParked = false;

		loadJoint = gameObject.AddComponent<ConfigurableJoint>();
		// The connected anchor is computed from the bodies' current positions, and limited linear
		// motion with free rotation lets the load swing around the hook.
		loadJoint.autoConfigureConnectedAnchor = true;
		loadJoint.enableCollision = true;
		

		loadJoint.xMotion = ConfigurableJointMotion.Limited;
		loadJoint.yMotion = ConfigurableJointMotion.Limited;
		loadJoint.zMotion = ConfigurableJointMotion.Limited;
		
		loadJoint.angularXMotion = ConfigurableJointMotion.Free;
		loadJoint.angularYMotion = ConfigurableJointMotion.Free;
		loadJoint.angularZMotion = ConfigurableJointMotion.Free;

		loadJoint.connectedBody = pLoad.gameObject.GetComponent<Rigidbody>();

		loadJoint.anchor = connect.localPosition;
	}
	
#region Gizmos
	
	public override void OnDrawGizmos(){
		base.OnDrawGizmos();
		
		Gizmos.color = Color.green;
		Gizmos.DrawSphere(connect.position, 0.5f);
		
	}

	#endregion

	public override void Awake(){
		base.Awake ();
		// A joint already on the object is taken over, and a load assigned before Awake is
		// attached right away.
		loadJoint = GetComponent<ConfigurableJoint>();
		if (currentLoad != null){
			CreateJoint(currentLoad);
		}
	}
	
	public override void Start(){
		base.Start ();
	}

	public void MyUpdate(){
		base.Update();

		//hack for my overlaying update problem
		if (isActivated){
			if (vehicleGUI.disconnectButton){

				if (! Singleton<MissionManager>.Instance.isShowingMessage){

					if (loadJoint == null){
						Singleton<GameGUIController>.Instance.disconnectButton.SetActive(false);
					}
					else{
						Singleton<GameGUIController>.Instance.disconnectButton.SetActive(true);
					}
				}
			}
		}
		
	}
	
	public override void FixedUpdate(){

		// MyUpdate runs base.Update and the disconnect button check from the physics step, before
		// the activation check below.
		MyUpdate();

		base.FixedUpdate ();
		
		if (! isActivated){
			return;
		}


		if (currentLoad != null && loadJoint == null && ! connectLock){
			var target = PoolManager.Pools["Particles"].Spawn("TargetCollect");
			target.position = currentLoad.connect.position;

			connectLock = true;
			CreateJoint(currentLoad);
		}
	}


}
