/*
 * Singleton scene component holding an inspector list of named colour presets, each a texture plus
 * blend and vignette values that the inspector limits to 0–1.
 */
using UnityEngine;
 
public class CameraColorManager : Singleton<CameraColorManager>
{
  [System.Serializable]
  public class MyColors 
  {
    public string name;
    public Texture2D     texture;
    [Range(0f, 1f)]
    public float blendIntensity = 0.5f;
    [Range(0f, 1f)]
    public float vignetteIntensity = 0.5f;
    [Range(0f, 1f)]
    public float vignetteMaxValue = 0.5f;
  }

  public MyColors[] myColors;
 
  void Awake(){

  }

  public void SetColor()
  {
  }

  void Start()
  {

  }

  void Update()
  {

  }
 
}
