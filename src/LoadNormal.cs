/*
 * A load keeping LoadBase behaviour with nothing of its own.
 */
using UnityEngine;

public class LoadNormal : LoadBase {


    public LoadNormal() : base() {
    }

    public override void Start() {
        base.Start();
    }

    public override void Update() {
    }




}
