/*
 * Feeds _MyTime on the shared material a clock running at double speed, wrapped to between 0 and
 * 2π.
 */
using UnityEngine;

public class WaterMove : MonoBehaviour {

	private Renderer r;
	private float t;

	private void Awake () {
		r = GetComponent<Renderer>();
	}
	
	void Start () {
		
	}

	void Update (){
		t += Time.deltaTime * 2;
		if( t > Mathf.PI * 2 ) t -= Mathf.PI * 2;
		r.sharedMaterial.SetFloat("_MyTime", t );
	}


}
