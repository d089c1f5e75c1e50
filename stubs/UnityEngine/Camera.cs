// Stand-in for Unity's Camera: keeps its settings and projects points with a perspective projection from its transform.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f);

		// The first enabled camera on an active object tagged "MainCamera".
		public static Camera main {
			get {
				foreach (Object o in Object.FindObjectsOfType(typeof(Camera))) {
					Camera c = o as Camera;
					if (c != null && c.enabled && c.gameObject.activeInHierarchy && c.gameObject.tag == "MainCamera") return c;
				}
				return null;
			}
		}

		public float aspect { get { return Screen.height > 0 ? (float)Screen.width / Screen.height : 1f; } }

		// x, y in 0..1 across the view, z = distance in front of the camera along its forward.
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float h = (float)System.Math.Tan(fieldOfView * (float)System.Math.PI / 360f);
			return new Vector3(0.5f + v.x / (v.z * h * aspect * 2f), 0.5f + v.y / (v.z * h * 2f), v.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = WorldToViewportPoint(position);
			return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
		}
	}
}
