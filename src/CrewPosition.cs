/*
 * Scene marker, drawn as a magenta sphere in the editor, that holds two crew figures: slot 0 for
 * the player's current crew and slot 1 for the given crew. SetCrew shows one of them.
 */
using UnityEngine;

public class CrewPosition : MonoBehaviour
{
	GameObject[] crewMembers;
	public void OnDrawGizmos()
	{
		Gizmos.color = Color.magenta;
		Gizmos.DrawSphere(transform.position, 0.5f);
	}

	public void CreateCrewMeshes(int pNumber)
	{
		crewMembers = new GameObject[2];
		crewMembers[0] = GetCrew(GameManager.Instance().currentCrewNumber);
		crewMembers[1] = GetCrew(pNumber);
	}

	GameObject GetCrew(int pNumber)
	{
		GameObject g = Singleton<LevelManager>.Instance.GetNextCrewGuy(pNumber);
		// The fetched figure is parented at the local origin, unrotated, scaled to 1/1.2 (about
		// 0.83) and hidden until SetCrew runs.
		g.transform.parent = transform;
		g.transform.localPosition = Vector3.zero;
		g.transform.localRotation = Quaternion.identity;
		g.transform.localScale = Vector3.one / 1.2f;
		g.SetActive(false);
		return g;
	}

	public void SetCrew(int pNumber)
	{
		// CreateCrewMeshes must run first; an index outside 0–1 hides both figures.
		for(int i = 0; i < crewMembers.Length; i++)
		{
			if(i == pNumber)
			{
				if(crewMembers[i] != null)
				{
					crewMembers[i].SetActive(true);
				}
			}
			else
			{
				if(crewMembers[i] != null)
				{
					crewMembers[i].SetActive(false);
				}
			}
		}
	}

}
