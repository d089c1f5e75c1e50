/*
 * Resizes this object's BoxCollider to world-space renderer bounds: its own Renderer when it has
 * no children, otherwise the union of the renderers on its active direct children. If the collider
 * isn't a BoxCollider, nothing changes.
 */
using UnityEngine;


[ExecuteInEditMode]
public class AutoSizeCollider : MonoBehaviour
{
    public void FitToChildren()
    {
        if(!(GetComponent<Collider>() is BoxCollider))
        {
            return;
        }

         bool hasBounds = false;
         Bounds bounds = new Bounds(Vector3.zero, Vector3.zero);

        if (gameObject.transform.childCount == 0) {

            // With no children, the object's own renderer bounds are used, offset by its position.
            bounds = GetComponent<Renderer>().bounds;
            BoxCollider collider = (BoxCollider)gameObject.GetComponent<Collider>();
            collider.center = bounds.center - gameObject.transform.position;
            collider.size = bounds.size;



        }
        else
        {
            for (int i = 0; i < gameObject.transform.childCount; i++)
            {
                Renderer childRenderer = gameObject.transform.GetChild(i).GetComponent<Renderer>();
                // Only direct children are checked, and a child counts only when it has a Renderer
                // and is itself active. The first such child seeds the bounds and later ones are
                // encapsulated, so the zero-sized starting box at the origin never joins the
                // union.
                if (childRenderer != null && childRenderer.gameObject.activeSelf)
                {
                    if (hasBounds)
                    {
                        bounds.Encapsulate(childRenderer.bounds);
                    }
                    else
                    {
                        bounds = childRenderer.bounds;
                        hasBounds = true;
                    }
                }
            }

            // If no child qualifies, the bounds stay zero-sized at the world origin, which gives a
            // zero-size collider whose centre is minus the object's position.
            BoxCollider collider = (BoxCollider)gameObject.GetComponent<Collider>();
            collider.center = bounds.center - gameObject.transform.position;
            collider.size = bounds.size;
        }

    }
}
