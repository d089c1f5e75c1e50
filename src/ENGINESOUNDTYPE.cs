/// <summary>
/// Engine sound of a vehicle; the name is the sound group played.
/// </summary>
public enum ENGINESOUNDTYPE
{
	engine_car,
	engine_truck,
	engine_heavy,
	engine_helicopter,
	engine_boat,
	engine_train
}
