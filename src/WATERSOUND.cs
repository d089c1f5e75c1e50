/// <summary>
/// Water sound of a boat; the name is the sound group played.
/// </summary>
public enum WATERSOUND
{
	water_boat,
	water_ship
}
