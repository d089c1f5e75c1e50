/*
 * Holds a ParticleSystem reference; Start and Update are empty.
 */
using UnityEngine;

public class ExhaustParticles : MonoBehaviour
{
	public ParticleSystem particleSystem;

	void Start () 
	{
	
	}
	
	void Update () 
	{
	
	}
}
