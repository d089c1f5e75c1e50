// Stand-in for Unity's physics (Rigidbody, colliders, Physics queries): values are kept, forces change velocity, nothing moves by itself.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

	[System.Flags]
	public enum RigidbodyConstraints
	{
		None = 0, FreezeAll = 126
	}

	public class Rigidbody : Component
	{
		public float mass = 1f;
		public float drag = 0f;
		public float angularDrag = 0.05f;
		public float maxAngularVelocity = 7f;
		public bool isKinematic;
		public int solverIterationCount = 6;
		public RigidbodyConstraints constraints;
		public Vector3 centerOfMass;
		public Vector3 velocity;
		public Vector3 angularVelocity;
		private bool sleeping;

		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
		public Vector3 worldCenterOfMass { get { return transform.TransformPoint(centerOfMass); } }

		/// <summary>
		/// Unity moves the body during the next physics step; this stub sets the transform at once.
		/// </summary>
		public void MovePosition(Vector3 pPosition) { transform.position = pPosition; }
		public void MoveRotation(Quaternion pRotation) { transform.rotation = pRotation; }
		/// <summary>
		/// Nothing here sets sleeping to true, so this always gives false, while a Unity body falls
		/// asleep once it comes to rest.
		/// </summary>
		public bool IsSleeping() { return sleeping; }
		public void WakeUp() { sleeping = false; }

		// Velocity change a force gives in one physics step, per Unity's ForceMode.
		private Vector3 Change(Vector3 pForce, ForceMode pMode)
		{
			float m = mass > 0f ? mass : 1f;
			switch (pMode) {
				case ForceMode.Force: return pForce * (Time.fixedDeltaTime / m);
				case ForceMode.Acceleration: return pForce * Time.fixedDeltaTime;
				case ForceMode.Impulse: return pForce / m;
				default: return pForce;
			}
		}

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			if (isKinematic) return;
			sleeping = false;
			velocity = Freeze(velocity + Change(force, mode), 2);
		}

		// The inertia tensor is taken as the mass on every axis.
		public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
		{
			if (isKinematic) return;
			sleeping = false;
			angularVelocity = Freeze(Vector3.ClampMagnitude(angularVelocity + Change(torque, mode), maxAngularVelocity), 16);
		}

		// Zeroes the axes that constraints freeze (pFirst: the bit of position x, 2, or of rotation x, 16).
		private Vector3 Freeze(Vector3 v, int pFirst)
		{
			int c = (int)constraints;
			return new Vector3((c & pFirst) != 0 ? 0f : v.x, (c & pFirst * 2) != 0 ? 0f : v.y, (c & pFirst * 4) != 0 ? 0f : v.z);
		}

		public void AddRelativeTorque(float x, float y, float z, ForceMode mode = ForceMode.Force) { AddTorque(transform.rotation * new Vector3(x, y, z), mode); }

		public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force)
		{
			AddForce(force, mode);
			AddTorque(Vector3.Cross(position - worldCenterOfMass, force), mode);
		}

		// Pushes away from the explosion, fading linearly to nothing at the radius (a radius of 0 means no fading).
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier = 0f, ForceMode mode = ForceMode.Force)
		{
			Vector3 d = worldCenterOfMass - (explosionPosition - Vector3.up * upwardsModifier);
			float dist = (worldCenterOfMass - explosionPosition).magnitude;
			if (explosionRadius > 0f && dist > explosionRadius) return;
			float f = explosionRadius > 0f ? explosionForce * (1f - dist / explosionRadius) : explosionForce;
			Vector3 dir = d.sqrMagnitude > 0f ? d.normalized : Vector3.up;
			AddForce(dir * f, mode);
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		// The Rigidbody on this object or the nearest parent that has one.
		public Rigidbody attachedRigidbody
		{
			get {
				for (Transform t = transform; t != null; t = t.parent) {
					Rigidbody rb = t.GetComponent<Rigidbody>();
					if (rb != null) return rb;
				}
				return null;
			}
		}

		// World-space box: a unit box scaled and turned by the transform (a BoxCollider uses its size and center).
		public Bounds bounds { get { return WorldBox(transform, LocalCenter(), LocalSize()); } }

		protected virtual Vector3 LocalCenter() { return Vector3.zero; }
		protected virtual Vector3 LocalSize() { return Vector3.one; }

		// Axis-aligned box around the eight corners of a local box.
		internal static Bounds WorldBox(Transform pTransform, Vector3 pCenter, Vector3 pSize)
		{
			float[] min = { float.PositiveInfinity, float.PositiveInfinity, float.PositiveInfinity };
			float[] max = { float.NegativeInfinity, float.NegativeInfinity, float.NegativeInfinity };
			for (int i = 0; i < 8; i++) {
				Vector3 c = pTransform.TransformPoint(new Vector3(
					pCenter.x + ((i & 1) == 0 ? -0.5f : 0.5f) * pSize.x,
					pCenter.y + ((i & 2) == 0 ? -0.5f : 0.5f) * pSize.y,
					pCenter.z + ((i & 4) == 0 ? -0.5f : 0.5f) * pSize.z));
				float[] v = { c.x, c.y, c.z };
				for (int a = 0; a < 3; a++) {
					min[a] = System.Math.Min(min[a], v[a]);
					max[a] = System.Math.Max(max[a], v[a]);
				}
			}
			return new Bounds(new Vector3((min[0] + max[0]) * 0.5f, (min[1] + max[1]) * 0.5f, (min[2] + max[2]) * 0.5f),
				new Vector3(max[0] - min[0], max[1] - min[1], max[2] - min[2]));
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		protected override Vector3 LocalCenter() { return center; }
		protected override Vector3 LocalSize() { return size; }
	}

	// No suspension or tyre model: the wheel keeps what it is given and never touches the ground.
	public class WheelCollider : Collider
	{
		public float radius = 0.5f;
		public float suspensionDistance = 0.1f;
		public float steerAngle;

		/// <summary>
		/// Unity places the pose at the wheel's current suspension travel and adds its spin; here
		/// it is the transform's position and only the steering turn.
		/// </summary>
		public void GetWorldPose(out Vector3 pos, out Quaternion quat)
		{
			pos = transform.position;
			quat = transform.rotation * Quaternion.Euler(0f, steerAngle, 0f);
		}

		public bool GetGroundHit(out WheelHit hit)
		{
			hit = default(WheelHit);
			return false;
		}
	}

	public struct WheelHit
	{
		public Collider collider;
		public Vector3 point;
	}

	public struct ContactPoint
	{
		internal ContactPoint(Vector3 pPoint, Vector3 pNormal)
		{
			point = pPoint; normal = pNormal;
		}
		public Vector3 point { get; }
		public Vector3 normal { get; }
	}

	// What OnCollision* receives: the other side of the contact.
	public class Collision
	{
		public Collider collider { get; internal set; }
		public Vector3 relativeVelocity { get; internal set; }
		public ContactPoint[] contacts { get; internal set; } = new ContactPoint[0];
		public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public class Physics
	{
		public const int DefaultRaycastLayers = -5;
		public const int AllLayers = -1;

		private static float Clamp(float v, float lo, float hi) { return v < lo ? lo : (v > hi ? hi : v); }

		// Enabled colliders on active objects whose layer is in the mask.
		private static List<Collider> Colliders(int pLayerMask)
		{
			List<Collider> list = new List<Collider>();
			foreach (Object o in Object.FindObjectsOfType(typeof(Collider))) {
				Collider c = o as Collider;
				if (c != null && c.enabled && c.gameObject.activeInHierarchy && ((1 << c.gameObject.layer) & pLayerMask) != 0) {
					list.Add(c);
				}
			}
			return list;
		}

		// Colliders whose object's position, or whose bounds, lie within the radius.
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
		{
			List<Collider> hits = new List<Collider>();
			foreach (Collider c in Colliders(layerMask)) {
				Bounds b = c.bounds;
				Vector3 e = b.extents, m = b.center;
				Vector3 closest = new Vector3(Clamp(position.x, m.x - e.x, m.x + e.x), Clamp(position.y, m.y - e.y, m.y + e.y), Clamp(position.z, m.z - e.z, m.z + e.z));
				if ((c.transform.position - position).sqrMagnitude <= radius * radius || (closest - position).sqrMagnitude <= radius * radius) {
					hits.Add(c);
				}
			}
			return hits.ToArray();
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			hitInfo = default(RaycastHit);
			bool found = false;
			foreach (RaycastHit h in RaycastAll(origin, direction, maxDistance, layerMask)) {
				if (!found || h.distance < hitInfo.distance) {
					hitInfo = h;
					found = true;
				}
			}
			return found;
		}

		// Tests the ray against each collider's bounds; a box the ray starts inside is not hit, as in PhysX.
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			if (direction.sqrMagnitude == 0f) return hits.ToArray();
			Vector3 dn = direction.normalized;
			float[] o = { origin.x, origin.y, origin.z }, d = { dn.x, dn.y, dn.z };
			foreach (Collider c in Colliders(layerMask)) {
				Bounds b = c.bounds;
				float[] lo = { b.center.x - b.extents.x, b.center.y - b.extents.y, b.center.z - b.extents.z };
				float[] hi = { b.center.x + b.extents.x, b.center.y + b.extents.y, b.center.z + b.extents.z };
				float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
				int axis = -1;
				float side = 0f;
				bool miss = false;
				for (int a = 0; a < 3 && !miss; a++) {
					if (d[a] == 0f) {
						miss = o[a] < lo[a] || o[a] > hi[a];
						continue;
					}
					float t1 = (lo[a] - o[a]) / d[a], t2 = (hi[a] - o[a]) / d[a];
					float n = -1f;
					if (t1 > t2) { float s = t1; t1 = t2; t2 = s; n = 1f; }
					if (t1 > tMin) { tMin = t1; axis = a; side = n; }
					tMax = System.Math.Min(tMax, t2);
					miss = tMin > tMax;
				}
				if (miss || tMin < 0f || tMin > maxDistance) continue;
				// The normal always lies along a world axis of the box around the collider, while
				// Unity reports the surface normal of the real shape; a turned box can also be hit
				// in the empty corners of that box.
				Vector3 normal = new Vector3(axis == 0 ? side : 0f, axis == 1 ? side : 0f, axis == 2 ? side : 0f);
				hits.Add(new RaycastHit { collider = c, point = origin + dn * tMin, normal = normal, distance = tMin });
			}
			return hits.ToArray();
		}
	}
}
