/*
 * Declares serializable Crew records (a name and a prefab list) and CrewMaterial records (a
 * texture), plus a singleton exposing an inspector list of crews.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class Crew
{
	public string name;
	public GameObject[] crewPrefabs;
}

[System.Serializable]
public class CrewMaterial
{
	public Texture2D texture;
}

public class CrewManager : Singleton<CrewManager> {

	public List<Crew> crews;
	// Use this for initialization
	void Awake () {

	}

	void Start () {
	
	}

	void Update () {
	
	}
}
