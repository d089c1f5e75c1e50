/*
 * Fades an object out and back in. When activated, Awake gives all child renderers one new
 * Standard material. InitMaterial drops the target alpha to 0.1 and switches to transparent
 * blending. Update then raises alpha again and returns the material to opaque once it is nearly
 * fully visible.
 */
using UnityEngine;

public class TransparentEntity : MonoBehaviour
{
	[PreFabOverride] public bool activated = false;
	Renderer[] renderers;
	Color tempColor;
	
	bool initialized = false;
	[HideInInspector] public BlendMode blendMode;

	Material material;
	[HideInInspector] public float alpha = 1f;
	[HideInInspector] public float shouldAlpha = 1f;

	void Awake() {
		if (activated == false) {
			return;
		}

		renderers = this.GetComponentsInChildren<Renderer>();
		material = new Material(Shader.Find("Standard"));
		
		// Takes the first renderer's texture, so at least one child Renderer must exist.
		material.mainTexture = renderers[0].sharedMaterial.mainTexture;
		
		SetRenderers();
	}

	public void InitMaterial() {
		if (activated == false) {
			return;
		}

		shouldAlpha = 0.1f;
		blendMode = BlendMode.Transparent;
		
		// initialized skips redoing the blend setup while already transparent; Update clears it on
		// returning to opaque.
		if (initialized) {
			return;
		}
		initialized = true;
		
		SetupMaterialWithBlendMode(BlendMode.Transparent);
	}

	private void SetRenderers() {
		for (int i = 0; i < this.renderers.Length; i++) {
			renderers[i].material = material;
		}
	}

	void SetAlpha(float pAlpha) {
		Color c = renderers[0].sharedMaterial.color;
		c.a = pAlpha;

		renderers[0].sharedMaterial.color = c;
	}
	
	void Start () {
		
	}
	
	void Update () {
		if (activated == false) {
			return;
		}

		// The target alpha climbs 3 per second, so from 0.1 it reaches 1 in 0.3 s, while alpha
		// eases toward it.
		shouldAlpha += Time.smoothDeltaTime * 3f;
		shouldAlpha = Mathf.Clamp(shouldAlpha, 0f, 1f);
		alpha = Mathf.Lerp(alpha, shouldAlpha, Time.smoothDeltaTime * 3f);
		SetAlpha(alpha);
		
		// Once alpha is nearly opaque, blending returns to opaque.
		if (alpha > 0.975 && blendMode == BlendMode.Transparent) {
			blendMode = BlendMode.Opaque;
			SetupMaterialWithBlendMode(BlendMode.Opaque);
			initialized = false;
		}
	}
	
	public void SetupMaterialWithBlendMode(BlendMode blendMode) {
		switch (blendMode){
		// Standard shader opaque mode: no blending, depth writes on, and renderQueue -1 uses the
		// shader's own queue.
		case (BlendMode.Opaque):
			material.SetFloat("_Mode", 0.0f);
			material.SetInt("_SrcBlend", (int)UnityEngine.Rendering.BlendMode.One);
			material.SetInt("_DstBlend", (int)UnityEngine.Rendering.BlendMode.Zero);
			material.SetInt("_ZWrite", 1);
			material.DisableKeyword("_ALPHATEST_ON");
			material.DisableKeyword("_ALPHABLEND_ON");
			material.DisableKeyword("_ALPHAPREMULTIPLY_ON");
			material.renderQueue = -1;
			break;
		case (BlendMode.Transparent):
			// Transparent mode with premultiplied alpha: One and OneMinusSrcAlpha blending, no
			// depth writes, queue 3000.
			material.SetFloat("_Mode", 3.0f);
			material.SetInt("_SrcBlend", (int)UnityEngine.Rendering.BlendMode.One);
			material.SetInt("_DstBlend", (int)UnityEngine.Rendering.BlendMode.OneMinusSrcAlpha);
			material.SetInt("_ZWrite", 0);
			material.DisableKeyword("_ALPHATEST_ON");
			material.DisableKeyword("_ALPHABLEND_ON");
			material.EnableKeyword("_ALPHAPREMULTIPLY_ON");
			material.renderQueue = 3000;
			break;
		default:
			break;
		}
	}
}
