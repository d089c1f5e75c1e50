/*
 * Each frame, moves the LineRenderer's vertices onto the points transforms; the vertex count is
 * fixed in Awake from points.Length.
 */
using UnityEngine;

public class LineRenderUtil : MonoBehaviour
{
	public Transform[] points;
	
	private LineRenderer lineRenderer;

	void Awake () 
	{
		lineRenderer = gameObject.GetComponent<LineRenderer>();
		lineRenderer.SetVertexCount(points.Length);
	}

	void Start () 
	{
		
	}
	
	void Update () 
	{
		for (int i = 0; i < points.Length; i++) {
			lineRenderer.SetPosition(i, points[i].transform.position);
		}
	}
}
