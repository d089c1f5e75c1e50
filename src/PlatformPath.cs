/*
 * Exposes the waypoint transforms as an iTween path, giving a position for a 0–1 fraction and the
 * total length, and draws the same curve as a magenta editor gizmo.
 */
using UnityEngine;

public class PlatformPath : MonoBehaviour 
{
	public Transform[] waypoints;

	public Vector3 GetPointOnPath(float pPercent)
	{	
        // Waypoint positions are read on each call, so moving a waypoint changes the path.
        return iTween.PointOnPath(waypoints, pPercent);
	}

	public float GetPathLength()
	{
        return iTween.PathLength(waypoints);
	}


    public void OnDrawGizmos()
    {
        iTween.DrawPathGizmos(GetVector3Array(waypoints), Color.magenta);
    }

    // Transform[] -> Vector3()[]
    private Vector3[] GetVector3Array(Transform[] pTransforms)
    {
        Vector3[] positions = new Vector3[pTransforms.Length];
        for (int i = 0; i < pTransforms.Length; i++)
        {
            positions[i] = pTransforms[i].position;
        }
        return positions;
    }
}
