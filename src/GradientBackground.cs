using UnityEngine;

/// <summary>
/// Background gradient of the main camera, taken per world from ColorManager.worldBGGradients.
/// </summary>
public class GradientBackground : MonoBehaviour
{
	public Gradient gradient;

	public void SetColorWorld(int pWorld)
	{
		Gradient[] gradients = ColorManager.Instance().worldBGGradients;
		if (gradients != null && pWorld >= 1 && pWorld <= gradients.Length)
		{
			gradient = gradients[pWorld - 1];
		}
	}
}
