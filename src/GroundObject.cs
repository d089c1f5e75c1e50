/*
 * Moves an object straight down onto the first surface a downward ray of up to 100 units hits,
 * resting either its mesh bounds or its BoxCollider on the hit point. GroundIt does the move,
 * OnDrawGizmosSelected draws the same ray in the editor, and OnEnable resets the mask outside play
 * mode.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GroundObject : MonoBehaviour {

    public LayerMask layerMask;
    [PreFabOverride]
    public bool useCollider;

    private void OnEnable() {
        if(!Application.isPlaying) {
            this.layerMask = LayerMask.NameToLayer("Everything");
        }
        
    }

    public void GroundIt() {
        this.layerMask = LayerMask.NameToLayer("Everything");

        RaycastHit hit;
        // The mesh branch measures combined MeshFilter bounds; the collider branch needs a
        // BoxCollider on this object.
        if (!this.useCollider) {
            if (Physics.Raycast(transform.position, -Vector3.up, out hit, 100, this.layerMask)) {
                Bounds b = GetBounds(gameObject);
                // Lifts the pivot by its height above the mesh bottom, in world units, so the mesh
                // rests on the hit point. For example, bounds with center.y 0 and extents.y 0.5 give
                // 0.5 at scale 1.
                float distanceToGround = (b.extents.y - b.center.y) * transform.lossyScale.y;
                gameObject.transform.position = hit.point + Vector3.up * distanceToGround;
            }
        }
        else {
            BoxCollider col = gameObject.GetComponent<BoxCollider>();
            if (Physics.Raycast(transform.position, -Vector3.up, out hit, 100, this.layerMask)) {
                // diff.y is the pivot's height relative to the collider center; for a pivot at 5,
                // center at 5.5, extents 0.5 and a hit at 0, the pivot lands at 0 and the collider
                // bottom at 0.
                Vector3 diff = this.transform.position - col.bounds.center;             
                this.transform.position = new Vector3(hit.point.x, hit.point.y + col.bounds.extents.y + diff.y, hit.point.z);
            }
        }
            



    }

    private void OnDrawGizmosSelected() {
        RaycastHit hit;
        if (Physics.Raycast(transform.position, -Vector3.up, out hit, 100, this.layerMask)) {
            Gizmos.DrawLine(transform.position, hit.point);
        }
    }

    Bounds GetBounds(GameObject pGameObject) {
        Bounds bounds;

        MeshFilter meshFilter = pGameObject.GetComponent<MeshFilter>();
        if (meshFilter == null) {
            bounds = new Bounds(Vector3.zero, Vector3.zero);
        } else {
            bounds = meshFilter.sharedMesh.bounds;
        }

        // GetComponentsInChildren includes this object's own filter; each mesh is shifted only by
        // its local position, with child rotation and scale left out.
        MeshFilter[] meshFilters = pGameObject.GetComponentsInChildren<MeshFilter>();
        foreach (MeshFilter filter in meshFilters) {
            Vector3 offset = filter.transform.localPosition;

            Bounds newBounds = filter.sharedMesh.bounds;
            newBounds.center = newBounds.center + offset;

            bounds.Encapsulate(newBounds);
        }


        return bounds;
    }

}
