using UnityEngine;

/// <summary>
/// One wheel pair. The flags choose whether the pair is driven and steered.
/// </summary>
[System.Serializable]
public class AxleInfo {
    public UniversalWheel leftUniWheel;
    public UniversalWheel rightUniWheel;
    public bool motor;
    public bool steering;
	public bool inverseSteering;
	/// <summary>
	/// Scales this axle's steering.
	/// </summary>
	public float steeringFactor = 1;
}

[System.Serializable]
public class VehicleProperties  {
    public Vector3 centerOfMassOffset = new Vector3();
    public Transform centerOfMass;
    public float maxMotorTorque = 150;// maximum torque the motor can apply to wheel
    public float brakeTorque = 250;
    public float maxSteeringAngle = 45;// maximum steer angle the wheel can have 45
    public float maxRPM = 200f;
	public float maxRPMBack = 100f;

}
