using UnityEngine;

public class PlatformPath : MonoBehaviour 
{
	public Transform[] waypoints;

	/// <summary>
	/// pPercent runs 0 to 1 along the whole waypoint chain, from the first waypoint to the last.
	/// </summary>
	public Vector3 GetPointOnPath(float pPercent)
	{	
        return iTween.PointOnPath(waypoints, pPercent);
	}

	/// <summary>
	/// PlatformBase divides by this length, so a path whose waypoints all coincide would yield a
	/// zero divisor.
	/// </summary>
	public float GetPathLength()
	{
        return iTween.PathLength(waypoints);
	}


    public void OnDrawGizmos()
    {
        iTween.DrawPathGizmos(GetVector3Array(waypoints), Color.magenta);
    }

    // Transform[] -> Vector3()[]
    private Vector3[] GetVector3Array(Transform[] pArray)
    {
        Vector3[] v3 = new Vector3[pArray.Length];
        for (int i = 0; i < pArray.Length; i++)
        {
            v3[i] = pArray[i].position;
        }
        return v3;
    }
}
