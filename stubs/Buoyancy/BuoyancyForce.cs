// Stand-in for BuoyancyToolkit's BuoyancyForce: the water surface is the plane y = 0.
using UnityEngine;

namespace BuoyancyToolkit
{
	public class BuoyancyForce : MonoBehaviour
	{
		public bool IsSubmerged
		{
			get { return transform.position.y <= 0f; }
		}
	}
}
