using UnityEngine;

/// <summary>
/// Runs in the editor so the start marker follows this object while editing; in play mode it is
/// left alone.
/// </summary>
[ExecuteInEditMode]
public class PlatformSyncStart : MonoBehaviour {

	public Transform start;
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (!Application.isPlaying && start != null)
		{
			start.position = this.transform.position;
		}
	}
}
