/*
 * Collectible that, when touched by an object on a masked layer, hides itself and spawns a pooled
 * particle and a sound. It then makes its crew current and unlocked and switches the scene's crew
 * swaps and positions to slot 1. Awake hides it when its crew is already unlocked, except in debug
 * mode.
 */
using UnityEngine;
using PathologicalGames;
using DarkTonic.MasterAudio;

public class EasterEgg : MonoBehaviour {

	public LayerMask layerMask;
	[Tooltip("1=NINJA, 2=ARMY, 3=Inmates, 4=Heros, 5 =Star")]
	public int crewNumber = 1;
	// Use this for initialization
	void Awake () {
		if(GameManager.Instance().DEBUGMODE)return;
		if(GameManager.Instance().IsCrewUnlocked(crewNumber))
		{
			gameObject.SetActive(false);
		}
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}	

	void Start () {

	}

	void OnTriggerEnter (Collider other){		
		// True only when the other object's layer bit is already in the mask; e.g. layer 8 is 256,
		// and OR-ing 256 into a mask that contains it leaves the mask unchanged.
		if(layerMask == (layerMask | (1 << other.gameObject.layer)))
		{
			gameObject.SetActive(false);

			Transform tempParticle = PoolManager.Pools["Particles"].Spawn("StarCollect");
			tempParticle.position = transform.position;
			
			if(MasterAudio.Instance != null)MasterAudio.PlaySound("CelestaUp");
			MakeCrew();
		}
	}

	void MakeCrew()
	{
		GameManager.Instance().SetCrewNumber(crewNumber);
		GameManager.Instance().UnLockCrew(crewNumber);

		// Slot 1 holds this egg's crew, built by CrewSwapManager when it found the egg.
		Singleton<CrewSwapManager>.Instance.SetCrews(1);
		Singleton<CrewSwapManager>.Instance.SetCrewPosition(1);
		Singleton<ClientChooser>.Instance.SetClient();
		Singleton<CameraColorManager>.Instance.SetColor();
	}

	void MakeAnalytics()
	{
		AndroidGoogleAnalytics.instance.SendEvent(
			"Action",
			"Collect Easteregg",
			"EasterEgg: " + crewNumber,
			(long)Time.timeSinceLevelLoad);
	}

}
