/// <summary>
/// Target for a truck trailer; its off-screen marker follows loadTruck.
/// </summary>
public class TargetTruckLoad : TargetBase
{
	public LoadTruck loadTruck;
}
