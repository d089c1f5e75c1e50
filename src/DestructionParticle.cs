/*
 * Plays one destruction effect: configures the referenced ParticleSystem, emits a single burst,
 * and plays soundType through MasterAudio when GameManager has sound enabled.
 */
using DarkTonic.MasterAudio;
using UnityEngine;

public class DestructionParticle : MonoBehaviour
{
	public ParticleSystem ps;
	public DESTRUCTIONSOUNDTYPE soundType;
		
	void Awake () {
	
	}

	public void MakeDestruction(Color pColor, int particleNumber, float startSpeed, float size, float lifeTime) {
		ps.startColor = pColor;
		// The cap equals the burst size, so the whole burst can be alive at once.
		ps.maxParticles = particleNumber;
		ps.startSpeed = startSpeed;
		ps.startSize = size;
		ps.startLifetime = lifeTime;
		ps.Emit(particleNumber);
		if (GameManager.Instance().useSound) {
			MasterAudio.PlaySound(soundType.ToString());
		}
	}

	/// <summary>
	/// Unpacks a DestructionProperties entry into the parameter overload above.
	/// </summary>
	public void MakeDestruction(DestructionProperties pDestructionProperties) {
		MakeDestruction(pDestructionProperties.color, 
		                pDestructionProperties.burstNumber, 
		                pDestructionProperties.particleSpeed, 
		                pDestructionProperties.particleSize, 
		                pDestructionProperties.particleLifeTime);
	}

	void Start () {
		
	}
	
	void Update () {
		
	}
}
