using UnityEngine;

/// <summary>
/// One mission of a level: the targets to fill and the vehicle to focus. Its GameObject may carry
/// a Tutorial and a Localize whose term is the briefing text.
/// </summary>
public class MissionBase : MonoBehaviour
{
	public TargetBase[] targets;
	public VehicleBase selectVehicle;

	/// <summary>
	/// An auto-check tutorial is complete once clicked; any other mission once every target is full.
	/// </summary>
	public bool IsComplete()
	{
		Tutorial tutorial = GetComponent<Tutorial>();
		if (tutorial != null && tutorial.autoCheck)
		{
			return tutorial.clicked;
		}
		for (int i = 0; i < targets.Length; i++)
		{
			if (targets[i] != null && !targets[i].isFull)
			{
				return false;
			}
		}
		return true;
	}
}
