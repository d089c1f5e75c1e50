/*
 * Applies a fixed warm sun color and angle, flat white ambient light and no fog, picks the camera
 * background per world, and sets hard shadows or none from the game setting. Start then hands the
 * world number to the main camera's GradientBackground.
 */
using UnityEngine;

public class LightDirection : MonoBehaviour {

    private Light light;
    public bool onlySetDirection;

    private void Awake() {
        this.light = this.GetComponent<Light>();
        this.light.color = new Color(236 / 255f, 179 / 255f, 92 / 255f);
        this.transform.rotation = Quaternion.Euler(72f, 353.8f, 296.6f);
        RenderSettings.fog = false;
        if(ColorManager.Instance() == null) {
            // Fallback color when no ColorManager exists.
            Camera.main.backgroundColor = new Color(128f / 255f, 198f / 255f, 1f);
        }
        else {
            // Worlds count from 1, so world 1 reads entry 0.
            Camera.main.backgroundColor = ColorManager.Instance().worldBGColors[GameManager.Instance().currentWorld - 1];
        }

        RenderSettings.fogColor = Color.white;
        RenderSettings.ambientLight = Color.white;
        RenderSettings.ambientIntensity = 0.75f;
        RenderSettings.ambientMode = UnityEngine.Rendering.AmbientMode.Flat;

        if(!GameManager.Instance().useShadows) {
            this.light.shadows = LightShadows.None;
        }
        else {
            this.light.shadows = LightShadows.Hard;
        }
    }

    private void Start() {
        Camera.main.GetComponent<GradientBackground>().SetColorWorld(GameManager.Instance().currentWorld);
    }
}
