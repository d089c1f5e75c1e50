/*
 * Holds the result panel's labels and plays the star reward. MakeStars flies up to three earned
 * stars from beyond the canvas into their background slots, one after another, with a chime as
 * each one lands. Awake hides all stars, so only the earned stars ever appear.
 */
using UnityEngine;
using UnityEngine.UI;
using DarkTonic.MasterAudio;

public class PopUpSuccess : MonoBehaviour
{
    public Text level;
    public Text world;
    public Text reason;
    public bool popUpOut;
    public bool isAnimating;
    public Image failed, approved;

    public RectTransform[] stars;
    public RectTransform[] starsBG;
    public RectTransform canvasRect;

    /// <summary>
    /// Stars wait 0.75 s for the panel drop, each further star starts 0.3 s later, and each flight
    /// lasts 0.6 s.
    /// </summary>
    float popUpWait = 0.75f;
    float starWait = 0.3f;
    float starDuration = 0.6f;

    private void Awake()
    {
        for (int i = 0; i < stars.Length; i++)
        {
            stars[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// A pStars of 0 or less shows no stars, and any value above 2 shows all three. Star n starts
    /// at 0.75 + 0.3·(n−1) s, e.g. star 3 at 1.35 s, and its chime plays at 1.95 s, when its flight
    /// ends.
    /// </summary>
    public void MakeStars(int pStars)
    {
        Vector3 lStarPosition;
        //Star1
        if (pStars > 0)
        {
            lStarPosition = stars[0].anchoredPosition;
            // Star 1 is pushed up and to the left by the canvas size plus its own size; star 2
            // goes straight up and star 3 up and to the right. Each then flies in from beyond the
            // canvas edge while shrinking from scale 3 to 1.
            lStarPosition = new Vector3(lStarPosition.x - (canvasRect.sizeDelta.x / 1.0f + stars[0].sizeDelta.x), lStarPosition.y + (canvasRect.sizeDelta.y / 1.0f + stars[0].sizeDelta.y), 0);
            stars[0].anchoredPosition =  lStarPosition;

            stars[0].gameObject.SetActive(true);
            stars[0].gameObject.transform.localScale = Vector3.one * 3;

            LeanTween.scale(stars[0], Vector3.one, starDuration).setEase(LeanTweenType.easeInSine).setDelay(popUpWait);
            // The shifted start and the background slot are captured as the tween's end points at
            // the moment MakeStars runs.
            LeanTween.value(stars[0].gameObject, SetPositionStar1, stars[0].anchoredPosition, starsBG[0].anchoredPosition, starDuration).setDelay(popUpWait).setEase(LeanTweenType.easeOutSine);
            LeanTween.rotate(stars[0], -360, starDuration).setEase(LeanTweenType.easeOutSine).setDelay(popUpWait);
            LeanTween.delayedCall(starDuration + popUpWait, StarSound);
        }

        //Star2
        if (pStars > 1)
        {
            lStarPosition = stars[1].anchoredPosition;
            lStarPosition = new Vector3(lStarPosition.x, lStarPosition.y + (canvasRect.sizeDelta.y / 1.0f + stars[1].sizeDelta.y), 0);
            stars[1].anchoredPosition = lStarPosition;

            stars[1].gameObject.SetActive(true);
            stars[1].gameObject.transform.localScale = Vector3.one * 3;

            LeanTween.scale(stars[1], Vector3.one, starDuration).setEase(LeanTweenType.easeInSine).setDelay(popUpWait + starWait);
            LeanTween.value(stars[1].gameObject, SetPositionStar2, stars[1].anchoredPosition, starsBG[1].anchoredPosition, starDuration).setDelay(popUpWait + starWait).setEase(LeanTweenType.easeOutSine);
            LeanTween.rotate(stars[1], -360, starDuration).setEase(LeanTweenType.easeOutSine).setDelay(popUpWait + starWait);
            LeanTween.delayedCall(starDuration + popUpWait + starWait, StarSound);
        }

        //Star3
        if (pStars > 2)
        {
            lStarPosition = stars[2].anchoredPosition;
            lStarPosition = new Vector3(lStarPosition.x + (canvasRect.sizeDelta.x / 1.0f + stars[2].sizeDelta.x), lStarPosition.y + (canvasRect.sizeDelta.y / 1.0f + stars[2].sizeDelta.y), 0);
            stars[2].anchoredPosition = lStarPosition;

            stars[2].gameObject.SetActive(true);
            stars[2].gameObject.transform.localScale = Vector3.one * 3;

            LeanTween.scale(stars[2], Vector3.one, starDuration).setEase(LeanTweenType.easeInSine).setDelay(popUpWait + starWait + starWait);
            LeanTween.value(stars[2].gameObject, SetPositionStar3, stars[2].anchoredPosition, starsBG[2].anchoredPosition, starDuration).setDelay(popUpWait + starWait + starWait).setEase(LeanTweenType.easeOutSine);
            LeanTween.rotate(stars[2], -360, starDuration).setEase(LeanTweenType.easeOutSine).setDelay(popUpWait + starWait + starWait);
            LeanTween.delayedCall(starDuration + popUpWait + starWait + starWait, StarSound);
        }        
    }

    void StarSound()
    {
        MasterAudio.PlaySound("CelestaUp");
    }

    /// <summary>
    /// Position callbacks, one per star, for the value tweens.
    /// </summary>
    void SetPositionStar1(Vector3 pPosition)
    {
        stars[0].anchoredPosition = pPosition;
    }

    void SetPositionStar2(Vector3 pPosition)
    {
        stars[1].anchoredPosition = pPosition;
    }

    void SetPositionStar3(Vector3 pPosition)
    {
        stars[2].anchoredPosition = pPosition;
    }

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
