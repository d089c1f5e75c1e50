/*
 * Serializable crew bundle: a name, one material and meshes that are looked up by name.
 */
using UnityEngine;

[System.Serializable]
public class CrewAssets 
{
	public string crewName;
	public Material crewMaterial;
	public Mesh[] crewMesh;
}
