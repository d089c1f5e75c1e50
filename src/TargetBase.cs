/*
 * Defines a goal zone whose required loads must all rest inside its TargetBoxes. Awake caches the
 * required loads as allLoads; each TargetBox trigger change calls CheckTarget, which gathers the
 * loads in every box, compares both sets, and on a change updates isFull, tells MissionManager and
 * animates the eight corner markers. It can then release loads to the VehicleController and snap
 * them to snappingPosition. Start registers a generic GUI marker.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;
using DarkTonic.MasterAudio;
using PathologicalGames;

public class TargetBase : MonoBehaviour {
    /// <summary>
    /// Required loads; each entry must be set, since Awake reads its gameObject.
    /// </summary>
    public LoadBase[] loads;

    [PreFabOverride]
    public SNAPPINGTYPE snapping;
    [PreFabOverride]
    public bool becomesTrigger;
    [PreFabOverride]
    public bool becomesKinematic;
    [PreFabOverride]
    public bool zeroVelocity;
    [PreFabOverride]
    public bool removeMarkers;
    [PreFabOverride]
    public bool autoRelease;
    public TargetBox[] targetBoxes;
    /// <summary>
    /// SetMarkerPosition expects at least eight corner markers.
    /// </summary>
    public GameObject[] visualMarkers;
    public GameObject[] symbolMarkers;
    public bool isFull = false;
    [HideInInspector]
    public bool activated;
    [PreFabOverride]
    public Vector3 targetSize = new Vector3(0.1f, 0.1f, 0.1f);
    private float distance = 0;
    public List<GameObject> allLoads;
    public List<GameObject> allTargetBoxes;
    public Transform snappingPosition;



    public virtual void OnDrawGizmos() {
        if(loads == null) {
            return;
        }
        // Runs in the editor too, so the corners follow targetSize while editing.
        SetMarkerPosition();
        Gizmos.color = Color.green;
        for(int i = 0; i < loads.Length; i++) {
            if(loads[i] != null) {
                Gizmos.DrawLine(this.transform.position, loads[i].gameObject.transform.position);
            }
        }

    }

    public void SetMarkerPosition() {
        this.visualMarkers[0].transform.localPosition = new Vector3(this.targetSize.x, this.targetSize.y, this.targetSize.z);
        this.visualMarkers[1].transform.localPosition = new Vector3(-this.targetSize.x, this.targetSize.y, this.targetSize.z);
        this.visualMarkers[2].transform.localPosition = new Vector3(this.targetSize.x, this.targetSize.y, -this.targetSize.z);
        this.visualMarkers[3].transform.localPosition = new Vector3(-this.targetSize.x, this.targetSize.y, -this.targetSize.z);
        this.visualMarkers[4].transform.localPosition = new Vector3(this.targetSize.x, -this.targetSize.y, this.targetSize.z);
        this.visualMarkers[5].transform.localPosition = new Vector3(-this.targetSize.x, -this.targetSize.y, this.targetSize.z);
        this.visualMarkers[6].transform.localPosition = new Vector3(-this.targetSize.x, -this.targetSize.y, -this.targetSize.z);
        this.visualMarkers[7].transform.localPosition = new Vector3(this.targetSize.x, -this.targetSize.y, -this.targetSize.z);
    }

    public virtual void Awake() {
        // Without a snap point, loads snap to the target's own transform.
        if(this.snappingPosition == null) {
            this.snappingPosition = this.transform;
        }
        // A target that starts full shows its markers at full size and color at once.
        if(isFull) {
            SetMarkerActiveAtStart();
        }


        allLoads = new List<GameObject>();
        allTargetBoxes = new List<GameObject>();
        for(int i = 0; i < loads.Length; i++) {
            allLoads.Add(loads[i].gameObject);
        }

    }

    public virtual void Start() {
        Singleton<GameGUIController>.Instance.MakeGenericMarker(this.transform);
    }

    /// <summary>
    /// True for the same array, false if only one is null, otherwise true when lengths match and
    /// every pair is equal by the default comparer.
    /// </summary>
    static bool ArraysEqual<T>(T[] a1, T[] a2) {
        if(ReferenceEquals(a1, a2))
            return true;

        if(a1 == null || a2 == null)
            return false;

        if(a1.Length != a2.Length)
            return false;

        EqualityComparer<T> comparer = EqualityComparer<T>.Default;
        for(int i = 0; i < a1.Length; i++) {
            if(!comparer.Equals(a1[i], a2[i])) return false;
        }
        return true;
    }

    private void UpdateTargetBoxArray() {
        this.allTargetBoxes.Clear();
        for(int i = 0; i < targetBoxes.Length; i++) {
            // A load listed in two boxes is added twice, which then fails the count check in
            // CompareLists.
            for(int j = 0; j < targetBoxes[i].loads.Count; j++) {
                if(targetBoxes[i].loads[j] != null) {
                    this.allTargetBoxes.Add(targetBoxes[i].loads[j].gameObject);
                }
            }

        }
    }

    /// <summary>
    /// Needs the same count and every element of each list found in the other. For example, [x,x]
    /// against [x,y] is not equal.
    /// </summary>
    private bool CompareLists(List<GameObject> a, List<GameObject> b) {
        if(a.Count != b.Count) {
            return false;
        }

        bool isEqual = true;
        for(int i = 0; i < a.Count; i++) {
            if(!(b.Contains(a[i])) || !(a.Contains(b[i]))) {
                isEqual = false;
            }
        }

        return isEqual;
    }

    public void CheckTarget(TargetBox pTargetbox) {
        // Once full with a snapping mode, later trigger changes no longer alter the result.
        if(this.isFull && this.snapping != SNAPPINGTYPE.NONE) {
            return;
        }

        this.activated = true;

        UpdateTargetBoxArray();
        // Required loads A and B with only A inside give 1 against 2, so false; after B enters
        // both lists hold A and B and the result is true.
        this.activated = CompareLists(this.allTargetBoxes, this.allLoads);

        if(this.isFull != this.activated) {
            // Filling always notifies, sounds and animates; emptying does so only when
            // removeMarkers is off, otherwise the target stays full.
            if(!this.isFull) {
                this.isFull = this.activated;
                Singleton<MissionManager>.Instance.SetMissionChanged(this);
                if(MasterAudio.Instance != null) {
                    MasterAudio.PlaySound("BoxComplete");
                }
                this.MarkerAnimation(this.isFull, this.snapping);
            }
            else {
                if(!this.removeMarkers) {
                    this.isFull = this.activated;
                    Singleton<MissionManager>.Instance.SetMissionChanged(this);
                    this.MarkerAnimation(this.isFull, this.snapping);
                }
            }
        }

        // Releases this box's loads on every call, entries and exits alike.
        if(this.autoRelease) {
            Singleton<VehicleController>.Instance.ReleaseLoads(pTargetbox.loads);
        }

        // Snapping follows the state update, so it happens on the call that fills the target.
        if(this.isFull && this.snapping != SNAPPINGTYPE.NONE) {
            pTargetbox.SnapLoads(this.snappingPosition, this.snapping, this.becomesTrigger, this.becomesKinematic, this.zeroVelocity);
        }

    }

    public virtual void Update() {

    }

    private void SetMarkerActiveAtStart() {
        for(int i = 0; i < visualMarkers.Length; i++) {
            // Matches the full-size scale of MarkerAnimation but without a tween.
            this.visualMarkers[i].gameObject.transform.localScale = Vector3.one * 1.2f;
            this.visualMarkers[i].gameObject.GetComponent<MarkerColor>().SetColor(true);
        }
    }


    public virtual void MarkerAnimation(bool pActive, SNAPPINGTYPE pSnappingType) {
        // 1.2 marks a full target, 1 an unfilled one.
        float size = pActive ? 1.2f : 1f;

        if(!this.removeMarkers) {
            for(int i = 0; i < visualMarkers.Length; i++) {
                LeanTween.scale(visualMarkers[i].gameObject, Vector3.one * size, 1f).setEase(LeanTweenType.easeOutBounce);
                this.visualMarkers[i].gameObject.GetComponent<MarkerColor>().SetColor(pActive);
            }
        }
        else {
            // With removeMarkers, a filled target bursts particles, bounces its markers to 1.2
            // over one second, then shrinks them to zero in half a second after a one-second delay
            // and hides the symbol markers.
            if(this.isFull) {
                Transform t = PoolManager.Pools["Particles"].Spawn("TargetCollect");
                t.position = this.transform.position;

                for(int i = 0; i < visualMarkers.Length; i++) {
                    LeanTween.scale(visualMarkers[i].gameObject, Vector3.one * size, 1f).setEase(LeanTweenType.easeOutBounce);
                    LeanTween.scale(visualMarkers[i].gameObject, Vector3.zero, 0.5f).setEase(LeanTweenType.easeInSine).setDelay(1f);
                    visualMarkers[i].gameObject.GetComponent<MarkerColor>().SetColor(pActive);
                    this.SetSymbolMarkersActive(false);
                }
            }
            else {
                // Unfilled, markers return to normal scale without a tween.
                for(int i = 0; i < visualMarkers.Length; i++) {
                    this.visualMarkers[i].gameObject.transform.localScale = Vector3.one;
                    this.visualMarkers[i].gameObject.GetComponent<MarkerColor>().SetColor(pActive);
                }
            }



        }

    }

    /// <summary>
    /// Shows or hides the symbol markers only; the corner markers are left alone.
    /// </summary>
    private void DisableMarkers(bool pActive) {
        this.SetSymbolMarkersActive(pActive);
    }

    private void SetCornersActive(bool pActive) {
        for(int i = 0; i < visualMarkers.Length; i++) {
            visualMarkers[i].gameObject.SetActive(pActive);
        }
    }
    private void SetSymbolMarkersActive(bool pActive) {
        for(int i = 0; i < this.symbolMarkers.Length; i++) {
            this.symbolMarkers[i].gameObject.SetActive(pActive);
        }
    }




}
