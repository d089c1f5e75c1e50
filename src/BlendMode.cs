/// <summary>
/// Rendering mode of the Standard shader (its _Mode value), used by TransparentEntity.
/// </summary>
public enum BlendMode
{
	Opaque,
	Cutout,
	Fade,
	Transparent
}
