using UnityEngine;

public class SpinAnimation : MonoBehaviour 
{
	public SpinAnimation()
	{
	}

	void Awake()
	{
		// A random start angle keeps several spinning objects out of step.
		transform.RotateAround(Vector3.up, Random.Range(0f, 180f));
	}

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Turns about one radian per second around the world up axis.
		transform.RotateAround(Vector3.up, Time.deltaTime*1f);
	}
}
