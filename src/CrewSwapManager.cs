/*
 * At scene start, finds every CrewSwap and CrewPosition and builds their crew variants from data
 * loaded from Resources as CrewAssetBundles/MyCrewData_<n>. Slot 0 holds the player's current
 * crew, and slot 1 holds the crew of an EasterEgg found in the scene. SetCrews and SetCrewPosition
 * then switch all of them to one slot together.
 */
using UnityEngine;

public class CrewSwapManager : Singleton<CrewSwapManager> 
{

	CrewSwap[] allCrewSwaps;
	CrewPosition[] allCrewPosition;

	public CrewData[] myCrewData;

	EasterEgg easterEgg;

	void Awake () {

		easterEgg = FindObjectOfType(typeof(EasterEgg)) as EasterEgg;

		myCrewData = new CrewData[2];

		allCrewSwaps = FindObjectsOfType(typeof(CrewSwap)) as CrewSwap[];
		allCrewPosition = FindObjectsOfType(typeof(CrewPosition)) as CrewPosition[];

		// Without an egg, crew 0 keeps the original meshes, so the swaps are left untouched;
		// positions still get both slots set to the current crew.
		if(easterEgg == null)//no egg
		{
			if(GameManager.Instance().currentCrewNumber == 0)
			{
				//player is default do nothing
			}
			else//players is not default
			{
				myCrewData[0] = Resources.Load("CrewAssetBundles/MyCrewData_" + GameManager.Instance().currentCrewNumber) as CrewData;

				for(int i = 0; i < allCrewSwaps.Length; i++)
				{
					allCrewSwaps[i].Init();
					allCrewSwaps[i].MakeFirstCrew();
					allCrewSwaps[i].SetMesh(0);
				}
			}
			for(int i = 0; i < allCrewPosition.Length; i++)
			{
				allCrewPosition[i].CreateCrewMeshes(GameManager.Instance().currentCrewNumber);
			}
		}
		else//has egg 
		{
			if(GameManager.Instance().currentCrewNumber == 0)
			{
				// Slot 0 needs no data for crew 0 because MakeFirstCrew copies the existing mesh;
				// e.g. current crew 2 with egg crew 4 loads MyCrewData_2 and MyCrewData_4.
				myCrewData[1] = Resources.Load("CrewAssetBundles/MyCrewData_" + easterEgg.crewNumber) as CrewData;
			}
			else
			{
				myCrewData[0] = Resources.Load("CrewAssetBundles/MyCrewData_" + GameManager.Instance().currentCrewNumber) as CrewData;
				myCrewData[1] = Resources.Load("CrewAssetBundles/MyCrewData_" + easterEgg.crewNumber) as CrewData;
			}

			for(int i = 0; i < allCrewSwaps.Length; i++)
			{
				allCrewSwaps[i].Init();
				allCrewSwaps[i].MakeFirstCrew();
				allCrewSwaps[i].MakeAlternateCrew();
				allCrewSwaps[i].SetMesh(0);
			}
			for(int i = 0; i < allCrewPosition.Length; i++)
			{
				allCrewPosition[i].CreateCrewMeshes(easterEgg.crewNumber);
			}
		}

		
		// Starts with the current crew's figures shown.
		SetCrewPosition(0);
	}

	public void SetCrews(int pNumber)
	{
		for(int i = 0; i < allCrewSwaps.Length; i++)
		{
			allCrewSwaps[i].SetMesh(pNumber);
		}
	}

	public void SetCrewPosition(int pNumber) {
		for(int i = 0; i < allCrewPosition.Length; i++)
		{
			allCrewPosition[i].SetCrew(pNumber);
		}
	}
}
