// Stand-in for the physics engine's contact reports: the host says which objects touch, and the messages go out as PhysX would send them.
namespace UnityEngine
{
	public static class Contacts
	{
		// OnTrigger<phase>(other collider) to each side. phase: "Enter", "Stay" or "Exit".
		public static void Trigger(GameObject a, GameObject b, string phase)
		{
			Collider ca, cb;
			if (!Prepare(a, b, phase, true, out ca, out cb)) return;
			Send(ca, "OnTrigger" + phase, cb);
			Send(cb, "OnTrigger" + phase, ca);
		}

		// OnCollision<phase>(Collision) to each side; a sees relativeVelocity, b sees its negation.
		public static void Collide(GameObject a, GameObject b, string phase, Vector3 relativeVelocity)
		{
			Collider ca, cb;
			if (!Prepare(a, b, phase, false, out ca, out cb)) return;
			Send(ca, "OnCollision" + phase, Make(ca, cb, relativeVelocity));
			Send(cb, "OnCollision" + phase, Make(cb, ca, -relativeVelocity));
		}

		// Objects that are inactive or have no enabled collider do not touch anything (nothing is sent); one without any collider is an error.
		private static bool Prepare(GameObject a, GameObject b, string phase, bool trigger, out Collider ca, out Collider cb)
		{
			if (phase != "Enter" && phase != "Stay" && phase != "Exit") {
				throw new System.ArgumentException("phase must be Enter, Stay or Exit: " + phase);
			}
			ca = Pick(a, trigger);
			cb = Pick(b, trigger);
			return ca != null && cb != null;
		}

		// The object's first enabled collider (or its children's when it has none); for a trigger contact a trigger collider is preferred.
		private static Collider Pick(GameObject go, bool trigger)
		{
			if (go == null || !go.activeInHierarchy) return null;
			Collider[] all = go.GetComponents<Collider>();
			if (all.Length == 0) all = go.GetComponentsInChildren<Collider>();
			if (all.Length == 0) throw new System.ArgumentException(go.name + " has no Collider");
			Collider first = null;
			foreach (Collider c in all) {
				if (!c.enabled) continue;
				if (!trigger || c.isTrigger) return c;
				if (first == null) first = c;
			}
			return first;
		}

		private static Collision Make(Collider self, Collider other, Vector3 relativeVelocity)
		{
			Bounds o = other.bounds, s = self.bounds;
			Vector3 e = o.extents, m = o.center, p = s.center;
			Vector3 point = new Vector3(Mathf.Clamp(p.x, m.x - e.x, m.x + e.x), Mathf.Clamp(p.y, m.y - e.y, m.y + e.y), Mathf.Clamp(p.z, m.z - e.z, m.z + e.z));
			Vector3 normal = (p - point).sqrMagnitude > 0f ? (p - point).normalized : Vector3.up;
			return new Collision {
				collider = other,
				relativeVelocity = relativeVelocity,
				contacts = new[] { new ContactPoint(point, normal) }
			};
		}

		// To the collider's object and to its attached rigidbody's object when that is another one.
		private static void Send(Collider self, string message, object value)
		{
			GameObject go = self.gameObject;
			Rigidbody rb = self.attachedRigidbody;
			go.SendMessage(message, value, SendMessageOptions.DontRequireReceiver);
			if (rb != null && rb.gameObject != go) {
				rb.gameObject.SendMessage(message, value, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
