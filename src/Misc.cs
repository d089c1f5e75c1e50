using UnityEngine;

/// <summary>
/// Small helpers shared by the scripts.
/// </summary>
public static class Misc
{
	/// <summary>
	/// Kinetic energy, half the mass times the squared speed.
	/// </summary>
	public static float KineticEnergy(Vector3 pVelocity, float pMass)
	{
		return 0.5f * pMass * pVelocity.sqrMagnitude;
	}
}
