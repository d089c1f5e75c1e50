/*
 * Holds a reference to a LoadTruck; Start and Update do nothing.
 */
using UnityEngine;

public class ConnectLoad : MonoBehaviour
{
	public LoadTruck load;

	void Start () 
	{
	
	}
	
	void Update () 
	{
	
	}
}
