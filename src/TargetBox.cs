/*
 * A trigger volume that tracks which of its target's required loads are inside, through their
 * TargetPoint colliders, and asks the TargetBase to recheck on each change. SnapLoads passes a
 * snap request to each load it holds.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class TargetBox : MonoBehaviour {
    public bool activated;
    public List<LoadBase> loads;
    public TargetBase target;

    public void OnDrawGizmos() {
        Gizmos.DrawIcon(this.transform.position, "TargetBox.psd", true);
    }

    public void SnapLoads(Transform pTransform, SNAPPINGTYPE pSnapping, bool pBecomesTrigger, bool pBecomesKinematic, bool pZeroVelocity) {
        for(int i = 0; i < loads.Count; i++) {
            loads[i].SnapGoal(pTransform, pSnapping, pBecomesTrigger, pBecomesKinematic, pZeroVelocity);
        }

        for(int i = 0; i < loads.Count; i++) {
        }

    }

    private void Awake() {
        // Starts empty at Awake, so any list set in the inspector is replaced.
        this.loads = new List<LoadBase>();
    }




    void OnTriggerEnter(Collider other) {
        TargetPoint tp = other.gameObject.GetComponent<TargetPoint>();

        if(tp != null) {
            // Points whose load the target does not require are ignored.
            if(Array.IndexOf(target.loads, tp.load) == -1) {
                return;
            }
            // Each entering point adds one entry, so a load with two points inside is listed
            // twice.
            loads.Add(tp.load);
            activated = true;
        }
        else {
            return;
        }

        // Entries recheck only while the target is not full; exits always recheck.
        if(!target.isFull) {
            target.CheckTarget(this);
        }


    }

    void OnTriggerStay(Collider other) {

    }

    void OnTriggerExit(Collider other) {
        TargetPoint tp = other.gameObject.GetComponent<TargetPoint>();

        if(tp != null) {
            if(Array.IndexOf(target.loads, tp.load) == -1) {
                return;
            }
            loads.Remove(tp.load);
            activated = false;
        }
        else {
            return;
        }

        target.CheckTarget(this);


    }
}
