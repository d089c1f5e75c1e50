/*
 * Reads GameManager's quality setting in Awake, but every case of the switch, default included,
 * takes no action.
 */
using UnityEngine;

public class QualityTag : MonoBehaviour
{
	void Awake () {

		switch(GameManager.Instance().quality) {
		case QUALITY.LOW:
			break;
		case QUALITY.MEDIUM:
			break;
		case QUALITY.HIGH:
			break;
		case QUALITY.VERYHIGH:
			break;
		default:
			break;
		}
	}

	void Start () {
		
	}
	
	void Update () {
		
	}
}
