/*
 * Makes a body sluggish inside matching material. While it is in a trigger on layerMask it gets
 * drag 250, and its particle system plays as long as it keeps moving.
 */
using UnityEngine;

public class ShovelMass : MonoBehaviour
{
	private Rigidbody rb = null;
	public ParticleSystem ps;
	public bool useParticle = false;
	public LayerMask layerMask;

	void Awake () {
		rb = GetComponent<Rigidbody>();
	}

	void Start () {
		
	}

	void FixedUpdate () {
		// Below 0.2 units/s the particles stop, even while still inside the material.
		if (rb.velocity.magnitude < 0.2f) {
			useParticle = false;
		}
		
		if (useParticle) {
			if (ps.isStopped) {
				ps.Play();
			}
		} else {
			if (ps.isPlaying) {
				ps.Stop();
			}
		}
	}
	
	void OnTriggerEnter(Collider collider) {
		if ((layerMask & 1<<collider.gameObject.layer) == 0) {
			return;
		}
		rb.drag = 250;
		rb.angularDrag = 250;
		
		useParticle = true;
	}
	
	void OnTriggerStay(Collider collider) {
		if ((layerMask & 1<<collider.gameObject.layer) == 0) {
			return;
		}
		useParticle = true;
	}
	
	void OnTriggerExit(Collider collider) {
		if ((layerMask & 1<<collider.gameObject.layer) == 0) {
			return;
		}
		useParticle = false;
		// Exit resets drag to 0, not to any earlier value.
		rb.drag = 0;
		rb.angularDrag = 0;
	}
}
