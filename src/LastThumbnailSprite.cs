/*
 * Prepares an empty RGBA texture matching the screen's aspect and, when recording stops, wraps it
 * in a sprite shown on leSprite. Nothing is set up when the game manager's useEveryPlay flag is
 * off.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class LastThumbnailSprite : MonoBehaviour {

    public int thumbnailWidth = 128;
    public int thumbnailHeight = 128;
    private Texture2D myThumbnailTexture;
    private Sprite myThumbnailSprite;
    public Image leSprite;
    private bool thumbnailReady = false;

    private void Awake() {
        if(!GameManager.Instance().useEveryPlay) {
            return;
        }
        float aspect = (float)Screen.height / (float)Screen.width;
        // Height follows the screen ratio: a 1920 by 1080 screen with width 128 gives 72.
        thumbnailHeight = Mathf.RoundToInt(thumbnailWidth * aspect);
        myThumbnailTexture = new Texture2D(thumbnailWidth, thumbnailHeight, TextureFormat.RGBA32, false);
        myThumbnailTexture.wrapMode = TextureWrapMode.Clamp;
    }

    private void OnDestroy() {       
        StopCoroutine(TakeThumbnail());
    }

    private void RecordingStarted() {
        StartCoroutine(TakeThumbnail());
    }

    private void RecordingStopped() {
        UpdateSprite();
    }
    
    IEnumerator TakeThumbnail() {
        while(true) {
            yield return new WaitForSeconds(2f);
        }
    }

    void UpdateSprite() {
        // Null when Awake returned early, so no sprite is made.
        if(myThumbnailTexture == null) {
            return;
        }
        // A zero pivot places the sprite's origin at its bottom-left corner.
        myThumbnailSprite = Sprite.Create(myThumbnailTexture, new Rect(0, 0, thumbnailWidth, thumbnailHeight), Vector2.zero);
        leSprite.sprite = myThumbnailSprite;
        leSprite.SetNativeSize();
        leSprite.gameObject.SetActive(true);
    }



}
