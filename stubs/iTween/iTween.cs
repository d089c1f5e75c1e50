// Stand-in for iTween's path helpers: a path is straight pieces between the waypoints.
using UnityEngine;

public class iTween : MonoBehaviour
{
	/// <summary>The point at that fraction (0 to 1) of the path's length.</summary>
	public static Vector3 PointOnPath(Transform[] path, float percent)
	{
		if (path == null || path.Length == 0)
		{
			return Vector3.zero;
		}
		float left = Mathf.Clamp01(percent) * PathLength(path);
		for (int i = 1; i < path.Length; i++)
		{
			Vector3 a = path[i - 1].position;
			Vector3 b = path[i].position;
			float piece = Vector3.Distance(a, b);
			if (left <= piece && piece > 0f)
			{
				return Vector3.Lerp(a, b, left / piece);
			}
			left -= piece;
		}
		return path[path.Length - 1].position;
	}

	public static float PathLength(Transform[] path)
	{
		float length = 0f;
		for (int i = 1; path != null && i < path.Length; i++)
		{
			length += Vector3.Distance(path[i - 1].position, path[i].position);
		}
		return length;
	}

	/// <summary>Editor drawing only: does nothing.</summary>
	public static void DrawPathGizmos(Vector3[] path, Color color)
	{
	}
}
