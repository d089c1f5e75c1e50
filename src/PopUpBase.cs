using UnityEngine;

/// <summary>
/// Base for sliding pop-ups: enters from the left, rests at the centre, exits to the right.
/// </summary>
public class PopUpBase : MonoBehaviour 
{
    public POPUPTYPEMENU popUpType;

    /// <summary>
    /// 1925 units keeps the panel fully off a 1920-wide reference canvas.
    /// </summary>
    Vector2 startPosition = new Vector2(-1925f, 0f);
    Vector2 endPosition = Vector2.zero;
    Vector2 outPosition = new Vector2(1925f, 0f);

    public virtual void MakeIntro()
    {
        // Stops an outro still running, so its delayed deactivation cannot hide the pop-up again.
        LeanTween.cancel(gameObject);
        gameObject.SetActive(true);
        LeanTween.value(gameObject, SetPopUpPosition, startPosition, endPosition, 0.5f).setEase(LeanTweenType.easeInOutSine);
    }

    public virtual void MakeOutro()
    {
        LeanTween.value(gameObject, SetPopUpPosition, gameObject.GetComponent<RectTransform>().anchoredPosition, outPosition, 0.5f).setEase(LeanTweenType.easeInOutSine);
        // Deactivation is timed to match the 0.5 s slide; changing one duration without the other
        // cuts off or leaves the panel visible. It is tied to this object so MakeIntro can cancel it.
        LeanTween.delayedCall(gameObject, 0.5f, Deactivate);
    }

    void Deactivate()
    {
        gameObject.SetActive(false);
    }

    void SetPopUpPosition(Vector2 pPosition)
    {
        gameObject.GetComponent<RectTransform>().anchoredPosition = pPosition;
    }

    /// <summary>
    /// Starts hidden and off-screen so the first intro slides in from the left.
    /// </summary>
    public virtual void Awake()
    {
        gameObject.GetComponent<RectTransform>().anchoredPosition = startPosition;
        gameObject.SetActive(false);
    }

    // Use this for initialization
    public virtual void Start()
    {
    }

    // Update is called once per frame
    public virtual void Update()
    {
    }
}
