/*
 * Tracks the stars earned during a level. MakeStar places the next of three stars at a world point
 * converted to canvas units and flies it into its slot. RemoveStar drops the last earned star off
 * the bottom of the screen and lowers LevelManager.levelStars. currentstar is both the number of
 * stars earned and the index of the next free slot.
 */
using UnityEngine;
using UnityEngine.UI;

public class StarManager : Singleton<StarManager>
{
    Canvas canvas;

    public RectTransform[] stars;
    public RectTransform[] starsBG;
    public int currentstar;

    public RectTransform starContainer;

    private void Awake()
    {
        // The canvas comes from the GameGUIController singleton, so that singleton must already be
        // available when this Awake runs.
        canvas = Singleton<GameGUIController>.Instance.GetComponent<Canvas>();

        for (int i = 0; i < stars.Length; i++)
        {
            stars[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Returns -10 when no star is left; otherwise it returns the index of the star removed, e.g. 1
    /// when two stars were held.
    /// </summary>
    public int RemoveStar()
    {
        if (currentstar <= 0)
        {
            return -10;
        }

        Singleton<LevelManager>.Instance.levelStars--;

        currentstar--;

        LeanTween.scale(stars[currentstar], Vector3.one * 1.5f, 1).setEase(LeanTweenType.linear);
        LeanTween.rotate(stars[currentstar], -180, 1).setEase(LeanTweenType.easeInSine);
        // Integer Random.Range(-3, 3) yields -3 to 2, so the star drifts in 50-unit steps, from
        // 150 units right to 100 units left.
        LeanTween.moveX(stars[currentstar], stars[currentstar].anchoredPosition.x - Random.Range(-3, 3) * 50, 1).setEase(LeanTweenType.linear);
        // Falls by the canvas height plus 25 over 1 s, which carries it past the bottom edge.
        LeanTween.moveY(stars[currentstar], stars[currentstar].anchoredPosition.y - 
            canvas.GetComponent<RectTransform>().rect.height - 25, 1).setEase(LeanTweenType.easeInSine);

        return currentstar;
    }

    public void MakeStar(Vector3 pPosition)
    {
        // Holds at most three stars; any further call is ignored.
        if (currentstar > 2)
        {
            return;
        }

        // Stops the slot's running tweens, such as a fall started by RemoveStar, before the star
        // is reused.
        LeanTween.cancel(stars[currentstar].gameObject);

        stars[currentstar].gameObject.SetActive(true);
        stars[currentstar].localRotation = Quaternion.identity;
        // The star is parented to the canvas while MakePoint's position is applied, then moved to
        // the container. SetParent keeps world position by default, so the star's on-screen spot
        // is preserved.
        stars[currentstar].SetParent(canvas.transform);
        stars[currentstar].anchoredPosition = MakePoint(pPosition, canvas.GetComponent<RectTransform>());

        stars[currentstar].SetParent(starContainer.transform);

        LeanTween.scale(stars[currentstar], Vector3.one * 1, 0.5f).setEase(LeanTweenType.easeOutSine).setDelay(0);
        LeanTween.rotate(stars[currentstar], -360, 0.5f).setEase(LeanTweenType.easeOutSine).setDelay(0);

        if (currentstar == 0)
        {
            LeanTween.value(stars[0].gameObject, SetPositionStar1, stars[0].anchoredPosition, starsBG[0].anchoredPosition, 0.5f).setDelay(0).setEase(LeanTweenType.easeOutSine);
        }
        if (currentstar == 1)
        {
            LeanTween.value(stars[1].gameObject, SetPositionStar2, stars[1].anchoredPosition, starsBG[1].anchoredPosition, 0.5f).setDelay(0).setEase(LeanTweenType.easeOutSine);
        }
        if (currentstar == 2)
        {
            LeanTween.value(stars[2].gameObject, SetPositionStar3, stars[2].anchoredPosition, starsBG[2].anchoredPosition, 0.5f).setDelay(0).setEase(LeanTweenType.easeOutSine);
        }

        currentstar++;
    }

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

    Vector2 switchToRectTransform(RectTransform from, RectTransform to)
    {
        Vector2 localPoint;
        Vector2 fromPivotDerivedOffset = new Vector2(from.rect.width * from.pivot.x + from.rect.xMin, from.rect.height * from.pivot.y + from.rect.yMin);
        Vector2 screenP = RectTransformUtility.WorldToScreenPoint(null, from.position);
        screenP += fromPivotDerivedOffset;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(to, screenP, null, out localPoint);
        Vector2 pivotDerivedOffset = new Vector2(to.rect.width * to.pivot.x + to.rect.xMin, to.rect.height * to.pivot.y + to.rect.yMin);
        return to.anchoredPosition + localPoint - pivotDerivedOffset;
    }

    /// <summary>
    /// Maps viewport 0..1 to canvas units centred on 0. With a 1920-wide canvas, viewport x 0.25
    /// gives 480 − 960 = −480. A point behind the camera (z &lt; 0) is mirrored by negating the
    /// whole vector.
    /// </summary>
    Vector3 MakePoint(Vector3 pPosition, RectTransform pRectTransform)
    {
        Vector3 viewportPoint = Camera.main.WorldToViewportPoint(pPosition);

        if (viewportPoint.z < 0)
            viewportPoint *= -1;

        Vector2 canvasPosition = new Vector2(((viewportPoint.x * pRectTransform.sizeDelta.x) - (pRectTransform.sizeDelta.x * 0.5f)),
        ((viewportPoint.y * pRectTransform.sizeDelta.y) - (pRectTransform.sizeDelta.y * 0.5f)));

        return canvasPosition;
    }
}
