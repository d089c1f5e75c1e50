using UnityEngine;

/// <summary>
/// Marks a mission as a tutorial step. With autoCheck, dismissing its briefing completes it.
/// </summary>
public class Tutorial : MonoBehaviour
{
	public bool autoCheck;
	[HideInInspector]
	public bool clicked;
}
