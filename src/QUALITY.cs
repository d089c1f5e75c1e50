/// <summary>
/// Quality setting; the settings slider value 0..3 is cast to it.
/// </summary>
public enum QUALITY
{
	LOW,
	MEDIUM,
	HIGH,
	VERYHIGH
}
