/// <summary>
/// Marks an inspector field that prefab instances are meant to override; no effect at run time.
/// </summary>
[System.AttributeUsage(System.AttributeTargets.Field)]
public class PreFabOverrideAttribute : System.Attribute
{
}
