/*
 * Base for grabbable loads: caches the Rigidbody in Awake, registers a GUI load marker in Start
 * unless the object is a vehicle, plays a crash sound scaled by impact, and moves the body onto a
 * target when SnapGoal is called. The shown subclasses call the base Awake and Start.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

public class LoadBase : MonoBehaviour {

    [HideInInspector]
    public Rigidbody r;
    [PreFabOverride]
    public bool isGrabable = true;
    public bool useCollisionSound = true;
    public LayerMask soundIgnoreLayerMask;
    [Tooltip("1.5f Standart")]
    public float soundFactor = 1.5f;

    private bool IsInLayerMask(GameObject obj, LayerMask layerMask) {
        // A layer index becomes one bit; layer 8 gives 256, which must be set in the mask.
        int objLayerMask = (1 << obj.layer);
        if((layerMask.value & objLayerMask) > 0) {
            return true;
        }
        return false;
    }



    public virtual void OnCollisionEnter(Collision collision) {
        if(this.IsInLayerMask(collision.gameObject, this.soundIgnoreLayerMask)) {
            return;
        }

        // velo 
        Vector3 colliderVelocity = this.r.velocity;
        float mass = this.r.mass;
        // Against another rigidbody the relative velocity and combined mass are used; against a
        // static collider the own velocity is doubled.
        if(collision.collider.attachedRigidbody != null) {
            colliderVelocity -= collision.collider.attachedRigidbody.velocity;
            mass += collision.collider.attachedRigidbody.mass;
        }
        else {
            colliderVelocity *= 2;
        }

        float sound = Misc.KineticEnergy(colliderVelocity, mass) * this.soundFactor;
        sound = Mathf.Clamp(sound, 0, 100);
        // Clamping to 100 keeps the volume within 0 to 1, and sound plays only above 0.2. With
        // soundFactor 1.5, an energy value of 10 gives 0.15 and stays silent, while 20 gives 0.3.
        float soundVolume = sound / 100f;
        if(soundVolume > 0.2f) {
            MasterAudio.PlaySound("vehicle_crash_small_new", soundVolume);
        }

    }

    public virtual void Awake() {
        this.r = GetComponent<Rigidbody>();
    }

    public virtual void Start() {
        VehicleBase vh = this.gameObject.GetComponent<VehicleBase>();
        if(vh == null) {
            Singleton<GameGUIController>.Instance.MakeLoadMarker(this.transform);
        }
    }

    // Update is called once per frame
    public virtual void Update() {

    }

    public virtual void SnapGoal(Transform pTransform, SNAPPINGTYPE pSnappingType, bool pTrigger, bool pBecomesKinematic, bool pZeroVelocity) {
        if(pTrigger) {
            // A trigger snap makes the body kinematic and turns this collider and every child
            // collider into triggers.
            this.r.isKinematic = true;
            this.r.gameObject.GetComponent<Collider>().isTrigger = true;
            Collider[] childs = this.r.gameObject.GetComponentsInChildren<Collider>();
            for(int i = 0; i < childs.Length; i++) {
                childs[i].isTrigger = true;
            }
        }

        if(pBecomesKinematic) {
            this.r.isKinematic = true;
        }

        switch(pSnappingType) {
            case SNAPPINGTYPE.LOAD_TRANSFORM:
                // LOAD_TRANSFORM leaves the position as it is.
                break;
            case SNAPPINGTYPE.TARGET_TRANSFORM:
                this.r.transform.position = pTransform.position;
                this.r.transform.rotation = pTransform.rotation;
                // Parenting keeps the load moving with the target after the snap.
                this.r.transform.parent = pTransform;

                if(pZeroVelocity) {
                    this.r.velocity = Vector3.zero;
                    this.r.angularVelocity = Vector3.zero;
                }

                break;
            case SNAPPINGTYPE.TARGET_ONLY_POSITION:
                // MovePosition and MoveRotation move the body through physics instead of setting
                // the transform.
                this.r.MovePosition(pTransform.position);

                break;
            case SNAPPINGTYPE.TARGET_ONLY_ROTATION:
                this.r.MoveRotation(pTransform.rotation);
                break;
            default:
                break;
        }

    }


    public virtual void OnDrawGizmos() {

    }
}
