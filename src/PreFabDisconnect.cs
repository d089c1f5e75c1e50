/*
 * Declares a public Disconnect method with an empty body.
 */
using UnityEngine;

public class PreFabDisconnect : MonoBehaviour
{
	public void Disconnect () {
	}
}
