/// <summary>
/// Moves the tutorial on each time a briefing is dismissed.
/// </summary>
public class TutorialManager : Singleton<TutorialManager>
{
	public void TutorialClick()
	{
		MissionManager missionManager = Singleton<MissionManager>.Instance;
		if (missionManager == null || missionManager.currentMission == null)
		{
			return;
		}
		Tutorial tutorial = missionManager.currentMission.GetComponent<Tutorial>();
		if (tutorial != null)
		{
			tutorial.clicked = true;
		}
	}
}
