/// <summary>
/// Sound of a destruction burst; the name is the sound group played.
/// </summary>
public enum DESTRUCTIONSOUNDTYPE
{
	destruction_wood,
	destruction_metal,
	destruction_glass,
	destruction_stone
}
