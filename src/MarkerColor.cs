using UnityEngine;

/// <summary>
/// Colours a target corner marker: activeColor while its target is full, else inactiveColor.
/// </summary>
public class MarkerColor : MonoBehaviour
{
	public Color activeColor = Color.green;
	public Color inactiveColor = Color.white;

	public void SetColor(bool pActive)
	{
		Renderer markerRenderer = GetComponent<Renderer>();
		if (markerRenderer != null && markerRenderer.material != null)
		{
			markerRenderer.material.color = pActive ? activeColor : inactiveColor;
		}
	}
}
