/// <summary>
/// Sound of an object hit by a vehicle; the name is the sound group played.
/// </summary>
public enum CRASHSOUND
{
	crash_metal,
	crash_wood,
	crash_glass,
	crash_fence
}
