/*
 * Points targetTransform at the truck of a TargetTruckLoad on the same object during Awake;
 * otherwise the field keeps its assigned value.
 */
using UnityEngine;

public class GenericMarkerHelper : MonoBehaviour {

    [HideInInspector]
    public Transform targetTransform;

    private void Awake() {
        TargetTruckLoad ttl = this.gameObject.GetComponent<TargetTruckLoad>();
        if(ttl != null) {
            this.targetTransform = ttl.loadTruck.gameObject.transform;
        }
    }

    private void Start() {
  
    }

    private void Update() {
    }
}
