/// <summary>
/// Sets how much impact energy a DestructionDamage object takes before it breaks.
/// </summary>
public enum DestructionType
{
	SELFDRIVINGVEHICLE,
	BARREL,
	TOUCH
}
