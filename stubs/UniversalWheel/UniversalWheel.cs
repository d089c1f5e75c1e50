// Stand-in for the UniversalWheel vehicle wheel: holds the driving inputs and the wheel state; nothing is simulated.
using UnityEngine;

public class UniversalWheel : MonoBehaviour
{
	public float axisTorque;
	public float axisBrake;
	public float maximumRPM;
	/// <summary>The ground contact of the last step (set by the host when HasContact).</summary>
	public RaycastHit hit;

	public float RPM { get; set; }
	public float ForwardSlip { get; set; }
	public float SidewaySlip { get; set; }
	public bool HasContact { get; set; }
}
