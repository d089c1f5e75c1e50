/*
 * A target that becomes full once every deadGroup entry reads as null, as destroyed Unity objects
 * do, telling MissionManager once; Update never clears it. An empty group fills it on the first
 * frame.
 */
using UnityEngine;

public class TargetKill : TargetBase {

    public GameObject[] deadGroup;

    public TargetKill() : base() {

    }

    public override void Update() {
        bool allDead = true;
        for(int i = 0; i < deadGroup.Length; i++) {
            if(deadGroup[i] != null) {
                allDead = false;
            }
        }

        if(this.isFull != allDead) {
            if(this.isFull == false) {
                this.isFull = allDead;
                Singleton<MissionManager>.Instance.SetMissionChanged(this);
                Debug.Log("dsjfk");
            }
        }
    }

    public override void OnDrawGizmos() {
        // no targetbox grahics -> kill target destroy

    }
}
