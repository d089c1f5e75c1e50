/*
 * Replaces this object's own mesh rendering with up to two child objects that SetMesh toggles:
 * slot 0 for the current crew and slot 1 for an alternate. Calls must go Init, MakeFirstCrew,
 * optionally MakeAlternateCrew, then SetMesh, since each step uses the arrays and components set
 * up by the previous one.
 */
using UnityEngine;

public class CrewSwap : MonoBehaviour
{
	MeshFilter myFilter;
	MeshRenderer myRenderer;

	GameObject[] allGameObjects;

	public void Init()
	{
		allGameObjects = new GameObject[2];
		myFilter = GetComponent<MeshFilter> ();
		myRenderer = GetComponent<MeshRenderer> ();
	}
	public void MakeFirstCrew () {
		// Crew 0 copies the existing mesh and material into a child; any other crew is built from
		// crew data slot 0.
		if(GameManager.Instance().currentCrewNumber == 0)
		{
			allGameObjects[0] = new GameObject(myFilter.sharedMesh.name);
			allGameObjects[0].transform.parent = gameObject.transform;
			allGameObjects[0].transform.localPosition = Vector3.zero;
			allGameObjects[0].transform.localRotation = Quaternion.identity;
			allGameObjects[0].transform.localScale = Vector3.one;

			MeshFilter f = allGameObjects[0].AddComponent<MeshFilter>();
			MeshRenderer r = allGameObjects[0].AddComponent<MeshRenderer>();
			f.sharedMesh = myFilter.sharedMesh;
			r.sharedMaterial = myRenderer.sharedMaterial;
		}
		else
		{
			allGameObjects[0] = GetCrew(0);
		}

		// Destroy takes effect after the current frame, so a MakeAlternateCrew call made right
		// after can still read myFilter's mesh name.
		Destroy(myFilter);
		Destroy(myRenderer);
	}

	public void MakeAlternateCrew()
	{
		allGameObjects[1] = GetCrew(1);
	}

	GameObject GetCrew( int pNumber)
	{
		// Replacement meshes are matched by the original mesh's name, so each crew's assets must
		// reuse those names; with no match, the child gets a null mesh.
		Mesh tempMesh = GetMeshByName(Singleton<CrewSwapManager>.Instance.myCrewData[pNumber].crew, myFilter.sharedMesh.name);

		GameObject tempObj = new GameObject(myFilter.sharedMesh.name + "_" + pNumber);
		tempObj.transform.parent = gameObject.transform;
		tempObj.transform.localPosition = Vector3.zero;
		tempObj.transform.localRotation = Quaternion.identity;
		tempObj.transform.localScale = Vector3.one;

		MeshFilter f = tempObj.AddComponent<MeshFilter>();
		MeshRenderer r = tempObj.AddComponent<MeshRenderer>();
		f.mesh = tempMesh;
		r.material = Singleton<CrewSwapManager>.Instance.myCrewData[pNumber].crew.crewMaterial;

		tempObj.SetActive(false);
		return tempObj;
	}

	public void SetMesh(int pNumber)
	{
		for(int i = 0; i < allGameObjects.Length; i++)
		{
			if(i == pNumber)
			{
				if(allGameObjects[i] != null)
				{
					allGameObjects[i].SetActive(true);
				}
			}
			else
			{
				if(allGameObjects[i] != null)
				{
					allGameObjects[i].SetActive(false);
				}
			}
		}
	}

	Mesh GetMeshByName(CrewAssets pCrewData, string pName)
	{
		for(int i = 0; i < pCrewData.crewMesh.Length; i++)
		{
			if(pCrewData.crewMesh[i].name == pName)
			{
				return pCrewData.crewMesh[i];
			}
		}
		return null;
	}
}
