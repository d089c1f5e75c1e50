/// <summary>
/// One entry of MissionManager.missions.
/// </summary>
[System.Serializable]
public class MissionEntry
{
	public MissionBase mission;
}
