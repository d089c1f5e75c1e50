/// <summary>
/// State of a level button; the value is the index of its child in LevelButton.buttonStates, LOCKED (0) is not clickable.
/// </summary>
public enum LEVELBUTTONSTATE
{
	LOCKED,
	STAR0,
	STAR1,
	STAR2,
	STAR3,
	SELECTED
}
