/*
 * Each physics step copies a wheel's local rotation onto the fuse and turns confJoint opposite to
 * the steering value.
 */
using UnityEngine;

public class VehicleFuse : VehicleBase
{
	public ConfigurableJoint confJoint;

	public GameObject fuse;

	public override void FixedUpdate()
	{
		base.FixedUpdate();
		fuse.transform.rotation = axleInfos[1].leftUniWheel.transform.localRotation;
		confJoint.targetRotation = Quaternion.Euler(0f - steering, 0f, 0f);
	}
}
