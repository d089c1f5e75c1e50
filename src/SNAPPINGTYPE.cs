/// <summary>
/// How a full target snaps its loads; NONE leaves them where they are.
/// </summary>
public enum SNAPPINGTYPE
{
	NONE,
	LOAD_TRANSFORM,
	TARGET_TRANSFORM,
	TARGET_ONLY_POSITION,
	TARGET_ONLY_ROTATION
}
