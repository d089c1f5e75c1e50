/// <summary>
/// Which store the build is for; decides the shop and buy-all buttons.
/// </summary>
public enum STORE
{
	NONE,
	GOOGLE,
	AMAZON
}
