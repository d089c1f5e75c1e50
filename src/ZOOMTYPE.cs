/// <summary>
/// When a floor button zooms the camera to its receiver: never, when switched on, when switched off, or always.
/// </summary>
public enum ZOOMTYPE
{
	NONE,
	ON,
	OFF,
	ALWAYS
}
