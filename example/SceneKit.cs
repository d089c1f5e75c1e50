using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds scene objects in code the way a scene file holds them, and hooks the scene builders to
/// SceneManager: build index 1 ("Menu") is the menu, any other scene name is a level (the second
/// level of world 1 is the fun park, see WorldProps; the four after it are the yards, see Yards).
/// </summary>
public static class SceneKit
{
	static bool installed;

	/// <summary>Extra objects a test adds to the next built scene, called inside the scene build.</summary>
	public static Action<LevelScene> OnLevel;

	/// <summary>The scenes built last.</summary>
	public static MenuScene Menu;
	public static LevelScene Level;

	/// <summary>Sets the build list and answers sceneLoaded with the scene builders (once per process).</summary>
	public static void Install()
	{
		Engine.SceneNames = new[] { "Init", "Menu" };
		if (installed)
		{
			return;
		}
		installed = true;
		SceneManager.sceneLoaded += BuildScene;
	}

	static void BuildScene(Scene pScene, LoadSceneMode pMode)
	{
		if (pMode == LoadSceneMode.Additive || pScene.buildIndex == 0)
		{
			return;
		}
		RegisterAssets();
		if (pScene.buildIndex == 1 || pScene.name == "Menu")
		{
			Menu = MenuScene.Build();
		}
		else
		{
			Level = LevelScene.Build();
			switch (pScene.name)
			{
				case "Level_1_2":
					WorldProps.FunPark(Level);
					break;
				case "Level_1_3":
					Yards.CraneYard(Level);
					break;
				case "Level_1_4":
					Yards.BuildingSite(Level);
					break;
				case "Level_1_5":
					Yards.Harbour(Level);
					break;
				case "Level_1_6":
					Yards.RailwayAndRoad(Level);
					break;
			}
			OnLevel?.Invoke(Level);
		}
	}

	/// <summary>
	/// What Resources.Load finds in the game's Resources folder: the ColorManager prefab with the
	/// worlds' colours and the crews' data (crew 1..5; crew 0 is the scene's own look).
	/// </summary>
	public static void RegisterAssets()
	{
		if (Resources.Load("ColorManager") != null)
		{
			return;
		}
		GameObject go = Go("ColorManager");
		ColorManager colors = Add<ColorManager>(go);
		colors.worldBGColors = new[] { new Color(0.5f, 0.78f, 1f), new Color(0.45f, 0.7f, 0.85f), new Color(1f, 0.85f, 0.6f), new Color(0.85f, 0.6f, 1f) };
		colors.worldBGGradients = new Gradient[4];
		Set(colors.worldBGGradients, i => new Gradient());
		Engine.RegisterResource("ColorManager", Engine.Prefab(go));
		string[] crews = { "Default", "Ninja", "Army", "Inmates", "Heroes", "Stars" };
		for (int i = 1; i < crews.Length; i++)
		{
			CrewData data = ScriptableObject.CreateInstance<CrewData>();
			data.name = "MyCrewData_" + i;
			data.crew = new CrewAssets { crewName = crews[i], crewMaterial = new Material(Shader.Find("Standard")), crewMesh = new[] { new Mesh { name = "CrewBody" } } };
			Engine.RegisterResource("CrewAssetBundles/MyCrewData_" + i, data);
		}
	}

	static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

	/// <summary>The prefab pMake builds, made once (again after an engine reset destroyed it).</summary>
	public static GameObject Prefab(string pName, Func<GameObject> pMake)
	{
		if (!prefabs.TryGetValue(pName, out GameObject prefab) || prefab == null)
		{
			prefabs[pName] = prefab = Engine.Prefab(pMake());
		}
		return prefab;
	}

	/// <summary>A plain object, optionally under a parent at a local position.</summary>
	public static GameObject Go(string pName, Transform pParent = null, Vector3 pPosition = default(Vector3))
	{
		GameObject go = new GameObject(pName);
		if (pParent != null)
		{
			go.transform.SetParent(pParent, false);
		}
		go.transform.localPosition = pPosition;
		return go;
	}

	/// <summary>AddComponent with the inspector's defaults: serialized arrays, lists, strings and classes are never null.</summary>
	public static T Add<T>(GameObject pGo) where T : Component
	{
		return Fill(pGo.AddComponent<T>());
	}

	public static T Fill<T>(T pObject)
	{
		FillFields(pObject, 0);
		return pObject;
	}

	static void FillFields(object pObject, int pDepth)
	{
		if (pObject == null || pDepth > 3)
		{
			return;
		}
		for (Type t = pObject.GetType(); t != null && t.Assembly != typeof(GameObject).Assembly && t != typeof(object); t = t.BaseType)
		{
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null || f.IsInitOnly || f.IsNotSerialized)
				{
					continue;
				}
				Type ft = f.FieldType;
				object value = f.GetValue(pObject);
				if (value == null)
				{
					if (ft == typeof(string))
					{
						value = string.Empty;
					}
					else if (ft.IsArray)
					{
						value = Array.CreateInstance(ft.GetElementType(), 0);
					}
					else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
					{
						value = Activator.CreateInstance(ft);
					}
					else if (ft.IsClass && !typeof(UnityEngine.Object).IsAssignableFrom(ft) && ft.IsSerializable && !typeof(Delegate).IsAssignableFrom(ft) && ft.GetConstructor(Type.EmptyTypes) != null)
					{
						value = Activator.CreateInstance(ft);
					}
					else
					{
						continue;
					}
					f.SetValue(pObject, value);
				}
				if (!ft.IsArray && ft.IsClass && ft.IsSerializable && ft != typeof(string) && !typeof(UnityEngine.Object).IsAssignableFrom(ft) && !typeof(IEnumerable).IsAssignableFrom(ft))
				{
					FillFields(value, pDepth + 1);
				}
			}
		}
	}

	/// <summary>A UI object with a RectTransform of the given size.</summary>
	public static GameObject Ui(string pName, Transform pParent, float pWidth = 100, float pHeight = 100, float pX = 0, float pY = 0)
	{
		GameObject go = new GameObject(pName, typeof(RectTransform));
		RectTransform rt = go.GetComponent<RectTransform>();
		if (pParent != null)
		{
			rt.SetParent(pParent, false);
		}
		rt.sizeDelta = new Vector2(pWidth, pHeight);
		rt.anchoredPosition = new Vector2(pX, pY);
		return go;
	}

	/// <summary>A UI object with an Image (a button, a panel, an icon).</summary>
	public static GameObject Img(string pName, Transform pParent, float pWidth = 100, float pHeight = 100, float pX = 0, float pY = 0)
	{
		GameObject go = Ui(pName, pParent, pWidth, pHeight, pX, pY);
		Add<Image>(go);
		return go;
	}

	public static Text Label(string pName, Transform pParent, string pText = "", float pX = 0, float pY = 0)
	{
		Text text = Add<Text>(Ui(pName, pParent, 300, 60, pX, pY));
		text.text = pText;
		return text;
	}

	/// <summary>A label translated by an I2 Localize component with that term.</summary>
	public static Text LocLabel(string pName, Transform pParent, string pTerm, float pX = 0, float pY = 0)
	{
		Text text = Label(pName, pParent, pTerm, pX, pY);
		Add<I2.Loc.Localize>(text.gameObject).Term = pTerm;
		return text;
	}

	public static Toggle Toggle(string pName, Transform pParent)
	{
		return Add<Toggle>(Img(pName, pParent, 80, 80));
	}

	/// <summary>A full-screen canvas of the reference size 1920x1080.</summary>
	public static Canvas Canvas(string pName)
	{
		GameObject go = Ui(pName, null, 1920, 1080);
		Canvas canvas = Add<Canvas>(go);
		CanvasScaler scaler = Add<CanvasScaler>(go);
		scaler.referenceResolution = new Vector2(1920, 1080);
		return canvas;
	}

	public static Camera MainCamera(Vector3 pPosition)
	{
		GameObject go = Go("Main Camera", null, pPosition);
		go.tag = "MainCamera";
		return Add<Camera>(go);
	}

	/// <summary>The audio manager object the scripts play their sounds through.</summary>
	public static void Audio()
	{
		if (DarkTonic.MasterAudio.MasterAudio.Instance == null)
		{
			Add<DarkTonic.MasterAudio.MasterAudio>(Go("MasterAudio"));
		}
	}

	/// <summary>A button whose On Click list calls pMethod on pTarget (with an optional argument).</summary>
	public static GameObject Button(string pName, Transform pParent, Component pTarget, string pMethod, string pArgument = null, float pX = 0, float pY = 0)
	{
		GameObject go = Img(pName, pParent, 200, 100, pX, pY);
		OnClick click = Add<OnClick>(go);
		click.target = pTarget;
		click.method = pMethod;
		click.argument = pArgument;
		return go;
	}

	public static void Set<T>(T[] pArray, Func<int, T> pMake)
	{
		for (int i = 0; i < pArray.Length; i++)
		{
			pArray[i] = pMake(i);
		}
	}
}

/// <summary>
/// A UI Button's On Click list as the inspector fills it: a tap calls that method of that component
/// (references inside a prefab point at the clone's component after Instantiate).
/// </summary>
public class OnClick : MonoBehaviour, UnityEngine.EventSystems.IPointerClickHandler
{
	public Component target;
	public string method;
	public string argument;

	public void OnPointerClick(UnityEngine.EventSystems.PointerEventData pData)
	{
		if (target != null && !Program.Call(target, method, string.IsNullOrEmpty(argument) ? null : argument))
		{
			throw new MissingMethodException(target.GetType().Name, method);
		}
	}
}
