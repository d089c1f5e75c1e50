/*
 * A target that becomes full once every object in destroyGroup is inactive, telling MissionManager
 * once; Update never clears it. An empty group fills it on the first Update.
 */
using UnityEngine;

public class TargetDestroy : TargetBase {

    public GameObject[] destroyGroup;

    public TargetDestroy() : base() {

    }

    public override void Update() {
        bool allInactive = true;
        for(int i = 0; i < destroyGroup.Length; i++) {
            if(destroyGroup[i].activeSelf == true) {
                allInactive = false;
            }
        }

        if(this.isFull != true && allInactive == true) {
            this.isFull = allInactive;
            Singleton<MissionManager>.Instance.SetMissionChanged(this);
        }
    }

    public override void OnDrawGizmos() {
        // no targetbox grahics -> kill target destroy

    }
}
