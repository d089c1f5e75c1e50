using UnityEngine;

public class SetCOM : MonoBehaviour {

    public Transform com;

    private void Awake() {
        if(this.com != null) {
            // centerOfMass is in the body's local space, so com's localPosition matches it only
            // when com is a direct child.
            this.GetComponent<Rigidbody>().centerOfMass = this.com.localPosition;
        }
    }

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
