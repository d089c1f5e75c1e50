/*
 * A TurnTableBase variant that aims by setting a configurable joint's target rotation, and draws a
 * red line for each preset angle.
 */
using UnityEngine;

public class Catapult : TurnTableBase 
{
    public override void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        Vector3 newForward = myBase.transform.position + this.transform.forward * 20;

		if(angles == null)
		{
			return;
		}
        for (int i = 0; i < angles.Length; i++)
        {
            Gizmos.DrawLine(myBase.transform.position, PlatformUtils.RotatePointAroundPivot(newForward, myBase.transform.position, new Vector3(0, 0, angles[i])));
        }
    }

    public override void SetAngle(float pAngle)
    {
        // A sleeping rigidbody would not respond to the new target rotation until it is woken.
        confJoint.GetComponent<Rigidbody>().WakeUp();
        // The angle is applied negated, around the X axis.
        confJoint.targetRotation = Quaternion.Euler(-pAngle, 0, 0);
    }
}
