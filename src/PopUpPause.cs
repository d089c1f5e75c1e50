/*
 * Keeps the pause panel's two steering toggles mutually exclusive, stores the chosen steering mode
 * in GameManager, and asks the in-game GUI to re-check the setting.
 */
using UnityEngine;
using UnityEngine.UI;
using DarkTonic.MasterAudio;
using SA.Common.Pattern;
using I2.Loc;

public class PopUpPause : MonoBehaviour
{
    public bool popUpOut;
    public bool isAnimating;
    public Toggle alternativeSteer;
    public Toggle normalSteer;

    // Use this for initialization
    void Start()
    {
        // Start sets the toggles from the stored setting.
        normalSteer.isOn = !GameManager.Instance().alternativeSteering;
        alternativeSteer.isOn = GameManager.Instance().alternativeSteering;
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Turning normal steering on clears the alternative toggle and stores false;
    /// SetAlternativeSteer mirrors this.
    /// </summary>
    public void SetNormalSteer(bool pValue)
    {
        alternativeSteer.isOn = !pValue;
        GameManager.Instance().SetAlternativeSteering(!pValue);
        Singleton<GameGUIController>.Instance.CheckAlternativeSteering();
    }

    public void SetAlternativeSteer(bool pValue)
    {
        normalSteer.isOn = !pValue;
        GameManager.Instance().SetAlternativeSteering(pValue);
        Singleton<GameGUIController>.Instance.CheckAlternativeSteering();
    }
}
