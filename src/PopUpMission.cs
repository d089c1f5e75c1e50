using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the mission briefing texts; PopUpManager moves and fills it.
/// </summary>
public class PopUpMission : MonoBehaviour
{
    public Text count;
    public Text text;

    public bool popUpOut;
    public bool isAnimating;

    public Image background;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
