/*
 * Dies on contact with vehicles or vehicle parts, or when MakeDestruction is called from
 * elsewhere. Dying costs a star and may fail the level with KILL. It also spawns a pooled blood
 * splatter, plays a sound and removes the object.
 */
using PathologicalGames;
using DarkTonic.MasterAudio;
using UnityEngine;

public class DyingEntity : MonoBehaviour, IExplosionDamage
{
	private bool alive = true;

	void Start () {
		
	}

	void Update () {
		
	}
	
	void OnTriggerEnter(Collider other) {
		if (other.gameObject.layer == LayerMask.NameToLayer("Vehicles") || 
		    other.gameObject.layer == LayerMask.NameToLayer("VehiclePart") && alive) {
			MakeDestruction();
		}
	}

	void OnCollisionEnter(Collision collision) {
		if (collision.collider.gameObject.layer == LayerMask.NameToLayer("Vehicles") || 
		    collision.collider.gameObject.layer == LayerMask.NameToLayer("VehiclePart")) {
			MakeDestruction();
		}
	}

	public void MakeDestruction() {
		// alive makes death happen only once, even when trigger and collision callbacks both fire.
		if (alive == false) {
			return;
		}

		alive = false;
		if (Singleton<StarManager>.Instance.RemoveStar() == -10) {
			Singleton<MissionManager>.Instance.MakeLevelFailedDelay(FAILREASON.KILL);
		}

		Transform go = PoolManager.Pools["Particles"].Spawn("BloodSplatter");
		go.position = this.transform.position;
		
		if (GameManager.Instance().useSound) {
			MasterAudio.PlaySound("squash");
		}
		
		// The object itself is destroyed outright; only the splatter comes from a pool.
		Destroy(gameObject);
	}
}
