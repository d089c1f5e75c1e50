/*
 * A wheeled load that stays braked while parked: it shifts its center of mass in Awake, holds
 * every wheel with its brake and no torque each physics step, and registers a generic GUI marker
 * in Start. ApplyLocalPositionToVisuals copies a wheel collider's pose onto its visual children.
 */
using UnityEngine;
using System.Collections.Generic;

public class LoadTruck : LoadBase {
    public List<AxleInfo> axleInfos;
    public VehicleProperties vehicleProperties;
    public Transform connect;
    public VehicleTruck connectedTruck;
    public bool isParked = true;



    public override void Awake() {
        base.Awake();
        // The offset is added to the body's current center of mass, in local space.
        GetComponent<Rigidbody>().centerOfMass += vehicleProperties.centerOfMassOffset;
    }


	public override void Start () {
        base.Start();
        Singleton<GameGUIController>.Instance.MakeGenericMarker(this.gameObject.transform);

    }

    public void ApplyLocalPositionToVisuals(WheelCollider collider) {
        // Wheels without visual children are skipped.
        if(collider.transform.childCount == 0) {
            return;
        }

        Vector3 position;
        Quaternion rotation;
        collider.GetWorldPose(out position, out rotation);

        foreach(Transform visualWheel in collider.transform) {
            visualWheel.transform.position = position;
            visualWheel.transform.rotation = rotation;
        }
    }

    public void FixedUpdate() {
        foreach(AxleInfo axleInfo in this.axleInfos) {
            // Brake 10000 while parked, none otherwise; torque is zeroed every step, so this code
            // never drives the truck.
            axleInfo.leftUniWheel.axisBrake = this.isParked == true ? 10000 : 0;
            axleInfo.rightUniWheel.axisBrake = this.isParked == true ? 10000 : 0;
            
            axleInfo.leftUniWheel.axisTorque = 0;
            axleInfo.rightUniWheel.axisTorque = 0;
        }
    }

    public override void Update() {
        base.Update();
         
    }

    public override void OnDrawGizmos() {
        Gizmos.color = Color.red;
        // The offset is added in world space here, without the body's rotation.
        Gizmos.DrawSphere(this.transform.position + vehicleProperties.centerOfMassOffset, 0.5f);

        Gizmos.color = Color.green;
        Gizmos.DrawSphere(connect.position, 0.5f);


    }



}
