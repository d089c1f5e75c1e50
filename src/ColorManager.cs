using UnityEngine;
 
public class ColorManager : MonoBehaviour
{
 
  // Create a C# Singleton
  public static ColorManager _instance = null;

  public Color[] worldBGColors;
  public Gradient[] worldBGGradients;
 
  /// <summary>
  /// Lazy access: if no instance exists, the ColorManager prefab is loaded from Resources and
  /// instantiated.
  /// </summary>
  public static ColorManager Instance()
  {
    // Check if an Instance already exisits in the scene graph
    if( _instance == null )
    {
      GameObject spawnedLoader = (GameObject)Instantiate(Resources.Load("ColorManager"));
      spawnedLoader.name = "ColorManager";
      _instance = spawnedLoader.GetComponent<ColorManager>(); 
    }
    // Else, return the exisiting instance of the singleton in the scene graph.
    return _instance;
  }
 
  void Awake()
  {
    // Check if this instance of the Component exists, if not then assign "this" to it
    _instance = this;
    // Every Awake claims the instance, so the last one to wake wins. It survives scene loads.
    DontDestroyOnLoad(this);
  }
 
}
