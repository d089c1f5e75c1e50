/// <summary>
/// A vehicle that stops being driven when it is destroyed.
/// </summary>
public interface IDeactiveVehicle
{
	void DeactivateVehicle();
}
