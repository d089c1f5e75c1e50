/*
 * Spins each wheel about the body's right axis at speed × 90 degrees per second, so 2 m/s gives
 * 180 degrees per second. It reverses direction when the velocity points more than 90 degrees from
 * forward.
 */
using UnityEngine;

public class VehiceTrainWheels : MonoBehaviour {

	private Rigidbody rb;
	public GameObject[] wheels;

	void Awake(){
		rb = gameObject.GetComponent<Rigidbody>();
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void FixedUpdate () {
		float velocity =  rb.velocity.magnitude ; 
		float angle = Vector3.Angle(rb.velocity, transform.forward);
		float rotateF = -1;
		if(angle>90) rotateF = 1;
		for(int i=0; i<wheels.Length; i++){
			wheels[i].transform.Rotate(transform.right, -velocity* Time.deltaTime * 90 * rotateF, Space.World);
		}
	}
}
