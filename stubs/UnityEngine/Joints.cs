// Stand-in for Unity's physics joints: they keep what the scripts set; no constraint is solved.
namespace UnityEngine
{
	public enum ConfigurableJointMotion { Limited = 1, Free = 2 }

	public struct JointMotor
	{
		public float targetVelocity { get; set; }
	}

	public struct JointLimits
	{
		public float min { get; set; }
		public float max { get; set; }
	}

	public struct JointDrive
	{
		public float positionSpring { get; set; }
		public float positionDamper { get; set; }
	}

	public struct SoftJointLimit
	{
		public float limit { get; set; }
	}

	public class Joint : Component
	{
		public Rigidbody connectedBody;
		public Vector3 anchor;
		public Vector3 connectedAnchor;
		public bool autoConfigureConnectedAnchor = true;
		/// <summary>
		/// These start at 0, unnamed in this enum, while a new Unity ConfigurableJoint is Free on
		/// every axis.
		/// </summary>
		public bool enableCollision;
	}

	public class FixedJoint : Joint { }

	public class HingeJoint : Joint
	{
		public JointMotor motor;
		public JointLimits limits;
		public bool useMotor;
		public bool useLimits;
	}

	public class ConfigurableJoint : Joint
	{
		public ConfigurableJointMotion xMotion, yMotion, zMotion;
		public ConfigurableJointMotion angularXMotion, angularYMotion, angularZMotion;
		public SoftJointLimit linearLimit;
		public SoftJointLimit lowAngularXLimit;
		public SoftJointLimit highAngularXLimit;
		public JointDrive angularXDrive;
		public Vector3 targetPosition;
		public Vector3 targetVelocity;
		public Quaternion targetRotation = Quaternion.identity;
	}
}
