// Stand-in for ZenFulcrum Track: a straight or evenly curved track piece starting at its transform and running along its local z.
using UnityEngine;

namespace ZenFulcrum.Track
{
	public struct SimpleTransform
	{
		public Vector3 position;
		public Quaternion rotation;

		public SimpleTransform(Vector3 pPosition, Quaternion pRotation)
		{
			position = pPosition;
			rotation = pRotation;
		}

		/// <summary>Turns to face the other way, in place (callers turn a cart's pose with it), and returns the result.</summary>
		public SimpleTransform AboutFace()
		{
			rotation = rotation * Quaternion.AngleAxis(180f, Vector3.up);
			return this;
		}

		/// <summary>b expressed in a's space, as a child transform of a.</summary>
		public static SimpleTransform operator *(SimpleTransform a, SimpleTransform b)
		{
			return new SimpleTransform(a.position + a.rotation * b.position, a.rotation * b.rotation);
		}
	}

	/// <summary>The track's shape in its own space: from the origin along +z, turning by angle degrees about y over length.</summary>
	public class TrackCurve
	{
		readonly float length;
		readonly float angle;

		public TrackCurve(float pLength, float pAngle)
		{
			length = pLength;
			angle = pAngle;
		}

		/// <summary>Fraction of the way along of the curve point nearest to a local position (not clamped).</summary>
		public float GetFraction(Vector3 position)
		{
			if (Mathf.Abs(angle) < 0.01f)
			{
				return length > 0f ? position.z / length : 0f;
			}
			float radians = angle * Mathf.Deg2Rad;
			float radius = length / radians;
			float sign = Mathf.Sign(radius);
			float turned = Mathf.Atan2(position.z * sign, (radius - position.x) * sign);
			return turned / radians;
		}

		/// <summary>Local position and heading at that fraction of the way along.</summary>
		public SimpleTransform GetPointAt(float fraction)
		{
			if (Mathf.Abs(angle) < 0.01f)
			{
				return new SimpleTransform(new Vector3(0f, 0f, fraction * length), Quaternion.identity);
			}
			float radians = angle * Mathf.Deg2Rad;
			float radius = length / radians;
			float turned = radians * fraction;
			Vector3 point = new Vector3(radius * (1f - Mathf.Cos(turned)), 0f, radius * Mathf.Sin(turned));
			return new SimpleTransform(point, Quaternion.AngleAxis(angle * fraction, Vector3.up));
		}
	}

	public class Track : MonoBehaviour
	{
		/// <summary>Length along the track in metres.</summary>
		public float length = 10f;
		/// <summary>Total turn about the local y axis in degrees over the length (0 = straight, positive turns right).</summary>
		public float curveAngle;

		public TrackCurve Curve
		{
			get { return new TrackCurve(length, curveAngle); }
		}

		/// <summary>The start of the track in world space.</summary>
		public SimpleTransform TrackAbsoluteStart
		{
			get { return new SimpleTransform(transform.position, transform.rotation); }
		}

		/// <summary>The point of the track nearest to a world position, in world space.</summary>
		public SimpleTransform NearestPointAbsolute(Vector3 position)
		{
			float fraction = Mathf.Clamp01(Curve.GetFraction(transform.InverseTransformPoint(position)));
			return TrackAbsoluteStart * Curve.GetPointAt(fraction);
		}
	}

	public class TrackCart : MonoBehaviour
	{
		/// <summary>The cart faces against the track's direction.</summary>
		public bool cartReversed;

		/// <summary>The track the cart runs on; null until set or found.</summary>
		public Track CurrentTrack { get; set; }
	}
}
