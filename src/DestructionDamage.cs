/*
 * Turns collisions into damage. Each qualifying hit computes kinetic energy from relative velocity
 * and combined mass. Once that energy passes a limit chosen per DestructionType in Awake, the
 * object spawns pooled particle bursts and may hide itself. It may also cost a star and fail the
 * level, and it then shakes the camera and pushes nearby rigidbodies away.
 */
using PathologicalGames;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Settings for one particle burst: which pooled prefab to spawn, where to place it, and the color,
/// count, size, speed and lifetime handed to DestructionParticle.
/// </summary>
[System.Serializable]
public class DestructionProperties
{
	public Transform burstPosition;
	public string particleName = "Destruction";
	public Color color = Color.red;
	public int burstNumber = 35;
	public float particleSize = 1f;
	public float particleSpeed = 3f;
	public float particleLifeTime = 1f;
}

public class DestructionDamage : MonoBehaviour, IExplosionDamage
{
	public FAILREASON failReason;
	public LayerMask layerMask;

	[PreFabOverride] public bool endsGame = false;

	[PreFabOverride] public float explosionRadius = 0f;

	[PreFabOverride]
	[Tooltip ("~5000 is a good value")] public float explosionForce = 0f;

	public bool drawExplosionGizmo = false;

	public DestructionType destructionType = DestructionType.SELFDRIVINGVEHICLE;
	public bool makeInvisible = true;

	private float destructionLimit = 1000f;
	private float destruction = 0f;
	private Rigidbody rb = null;
	private bool isActive = true;

	public bool collisionPosition = false;
	public bool DEBUG = false;

	public List<DestructionProperties> destructionProperties;

	private Vector3 colPos;

	void Awake() {
		rb = GetComponent<Rigidbody>();
		// Limits per type. TOUCH uses 0, so any hit with positive energy destroys, because the
		// test is strictly greater than.
		switch (destructionType) {
		case DestructionType.SELFDRIVINGVEHICLE:
			destructionLimit = 500f;
			break;
		case DestructionType.BARREL:
			destructionLimit = 100f;
			break;
		case DestructionType.TOUCH:
			destructionLimit = 0f;
			break;
		default:
			destructionLimit = 100f;
			break;
		}
	}

	void Start () 
	{
		Singleton<GameGUIController>.Instance.MakeExplosionMarker(gameObject.transform);
	}
	
	void Update () 
	{

	}

	public void OnWheelCollision(Rigidbody pRigidBody) {
		// Layer mask test: OR-ing in the layer's bit leaves the mask unchanged only if that bit is
		// already set. For example, layer 8 needs bit 256 in the mask.
		if (layerMask == (layerMask | (1 << pRigidBody.gameObject.layer))) {
			MakeCollision(pRigidBody, 1f);
		}
	}

	void OnCollisionEnter(Collision collision) {
		Debug.Log (collision.gameObject.name);
		if (collisionPosition) {
			// First contact point, kept so MakeDestruction can place bursts there when no
			// burstPosition is given.
			colPos = collision.contacts[0].point;
		}

		if (layerMask == (layerMask | (1 << collision.collider.gameObject.layer))) {
			MakeCollision(collision.collider.attachedRigidbody, 1f);
		}
	}

	public void MakeCollision(Rigidbody pRigidBody, float factor, bool direct = false)
	{
		if (isActive == false) {
			return;
		}

		// Relative velocity and summed mass against the other body; without another body, this
		// body's velocity is doubled instead.
		Vector3 velocity = rb.velocity;
		float mass = rb.mass;

		if (pRigidBody != null) {
			velocity -= pRigidBody.velocity;
			mass += pRigidBody.mass;
		} else {
			velocity *= 2;
		}
	
		float energy = Misc.KineticEnergy(velocity, mass);
		destruction = energy * factor;
		
		// direct forces destruction regardless of energy.
		if (destruction > destructionLimit || direct) {
			MakeDestruction();
		}

		Debug.Log ("ENERGY: " + energy + " DESTRUCTION: " + destruction + " LIMIT: " + destructionLimit);
	}

	public void MakeDestruction() 
	{
		// One pooled particle per entry. It is placed at burstPosition, else at the stored contact
		// point if collisionPosition is set, else at this object.
		foreach (DestructionProperties props in destructionProperties) {
			Transform particle = PoolManager.Pools["Particles"].Spawn(props.particleName);
			if (props.burstPosition == null) {
				if (collisionPosition) {
					particle.position = colPos;
				} else {
					particle.position = transform.position;
				}
			} else {
				particle.position = props.burstPosition.position;
			}
			DestructionParticle ps = particle.GetComponent<DestructionParticle>();
			ps.MakeDestruction(props);
		}

		if (makeInvisible) {
			gameObject.SetActive(false);
		}
		// Only endsGame objects stop responding afterwards; the level fails when RemoveStar
		// returns -10.
		if (endsGame) {
			if (Singleton<StarManager>.Instance.RemoveStar() == -10) {
				Singleton<MissionManager>.Instance.MakeLevelFailedDelay(failReason);
			}
			isActive = false;
		}


		// Runs whether or not the object was hidden or ended the game.
		MakeExplosion();
	}

	private void MakeExplosion() {
		Singleton<CameraController>.Instance.MakeShake(0.5f, 0.5f);
		IDeactiveVehicle iDeactive = gameObject.GetComponent<IDeactiveVehicle>();
		if (iDeactive != null) {
			iDeactive.DeactivateVehicle();
		}
		
		// Explosion force is applied only when both radius and force are non-zero.
		if (explosionRadius != 0 && explosionForce != 0) {
			Collider[] colliders = Physics.OverlapSphere(transform.position, explosionRadius);
			// A rigidbody with several colliders in range gets the force once, and this object's own
			// body is included.
			List<Rigidbody> reached = new List<Rigidbody>();
			for (int i = 0; i < colliders.Length; i++) {
				Rigidbody rigi = colliders[i].attachedRigidbody;
				if (rigi != null && !reached.Contains(rigi)) {
					reached.Add(rigi);
					rigi.AddExplosionForce(explosionForce, transform.position, explosionRadius);	
				}
			}
		}
	}
}
