using UnityEngine;

public class TargetKill : TargetBase {

    public GameObject[] deadGroup;

    public TargetKill() : base() {

    }

    /// <summary>
    /// Full once every deadGroup entry compares equal to null, which includes destroyed objects.
    /// Only the change to full is reported, and an empty group is full at once.
    /// </summary>
    public override void Update() {
        bool activator = true;
        for(int i = 0; i < deadGroup.Length; i++) {
            if(deadGroup[i] != null) {
                activator = false;
            }
        }

        if(this.isFull != activator) {
            if(this.isFull == false) {
                this.isFull = activator;
                Singleton<MissionManager>.Instance.SetMissionChanged(this);
                Debug.Log("dsjfk");
            }
        }
    }

    public override void OnDrawGizmos() {
        // no targetbox grahics -> kill target destroy

    }
}
