using UnityEngine;
using System.Collections.Generic;

// Note the syntax for setting up the menu item
[CreateAssetMenu(fileName = "Data", menuName = "Alderen/List", order = 1)]
public class CrewData : ScriptableObject
{
	/// <summary>
	/// Loaded from Resources as MyCrewData_ followed by the crew number.
	/// </summary>
	public CrewAssets crew;

	void OnEnable()
	{
	}
}
