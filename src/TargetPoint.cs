using UnityEngine;

/// <summary>
/// Trigger point of a load; tells a TargetBox which load entered or left.
/// </summary>
public class TargetPoint : MonoBehaviour
{
	public LoadBase load;
}
