/*
 * Shifts the rigidbody's center of mass by centerOfMassOffset once in Awake. When selected in the
 * editor, it draws a red sphere at the position plus that offset.
 */
using UnityEngine;

public class SetCenterOfMass : MonoBehaviour
{
	public Vector3 centerOfMassOffset;

	void OnDrawGizmosSelected () {
		Gizmos.color = Color.red;
		Gizmos.DrawSphere(transform.position + centerOfMassOffset, 0.5f);
	}

	void Awake () {
		GetComponent<Rigidbody>().centerOfMass += centerOfMassOffset;
	}

	void Start () {

	}
	
	void Update () {

	}
}
