/*
 * Acts as a placeholder vehicle with no driving behaviour. It draws a yellow gizmo sphere, and on
 * entering a collider tagged CameraTrigger it lifts itself 0.5 above that collider's bounds top.
 */
using UnityEngine;

public class VehicleDummy : VehicleBase
{
	public override void OnDrawGizmos()
	{
		Gizmos.color = Color.yellow;
		Gizmos.DrawSphere(transform.position, 1f);
	}

	public override void Start()
	{
	}

	public override void FixedUpdate()
	{
	}

	public override void Update()
	{
	}

	public override void OnVehicleSelect()
	{
	}

	public override void OnVehicleDeSelect()
	{
	}

	public void OnTriggerEnter(Collider pCollider)
	{
		if (pCollider.tag == "CameraTrigger")
		{
			// A bounds centre y of 2 with extent 1 places the dummy at y 3.5.
			float topY = pCollider.bounds.center.y + pCollider.bounds.extents.y + 0.5f;
			Vector3 position = transform.position;
			position.y = topY;
			transform.position = position;
		}
	}
}
