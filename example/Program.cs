/*
 * Drives a scene from text input in place of a running player: each input line is split into
 * words, a verb is chosen, and the call goes to the object's handlers by reflection. After each
 * line, the current frame is compared with the last one. Main installs SceneKit, relays Engine
 * reports, and loads scene 1. Then it reads lines until input ends or a report says "quit", and
 * calls Show after each line even when the line failed. Find and AllObjects resolve the names used
 * by every verb. Call, Parse and Pointer reach methods, fields and pointer handlers by name. Show
 * keeps its last snapshot in before and consumes the sceneChanged and additive notes left by the
 * scene-load handler.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// The host: does Unity's part. It opens the menu scene, then reads the player's input from
/// standard input, one line each, feeds it as Unity's event system and physics would, and prints
/// what the player would see change (pop-ups shown or hidden, texts) and what the stand-ins report.
/// </summary>
public static class Program
{
	/// <summary>
	/// This text is printed when any command-line argument is given, and appended to "unknown line"
	/// and "too few words" errors.
	/// </summary>
	const string Usage = @"lines:
  tap <object> [<Component>] <Method|property> [arg]   call a UI handler (as a Button's onClick), or set a property
  tap <object>                                        click it (Toggle, pointer-click handler, or an on-screen button pressed for a frame)
  down <object> | up <object>                         press / release an on-screen control (ButtonControl, joystick)
  drag <object> <dx> <dy>                             drag from where it was pressed (joystick: pixels from its rest point)
  key <KeyCode>                                       a key down for one frame (Escape is the phone's back key)
  scroll <amount>                                     mouse wheel for one frame
  trigger <a> <b> enter|stay|exit                     a and b touch as triggers
  collide <a> <b> enter|stay|exit [speed]             a hits b at that relative speed
  wait <frames>|<seconds>s                            let time pass (60 frames a second)
  look <object> [<Component>]                         show its components' public values
objects: name, Parent/Name, name#2 (the 2nd of that name), or a component type name";

	/// <summary>
	/// This is the snapshot of one object: whether it is active in the hierarchy and the text of
	/// its Text component, if it has one.
	/// </summary>
	struct View
	{
		public bool on;
		public string text;
	}

	/// <summary>
	/// roots persists between calls, so a root object found once keeps being walked until it is
	/// destroyed or gets a parent.
	/// </summary>
	static readonly HashSet<GameObject> roots = new HashSet<GameObject>();
	/// <summary>
	/// This is the snapshot from the previous Show, against which changes are reported. It is
	/// replaced on every Show and emptied on a scene change.
	/// </summary>
	static Dictionary<GameObject, View> before = new Dictionary<GameObject, View>();
	/// <summary>
	/// The handler sets this on a Single scene load and Show clears it.
	/// </summary>
	static bool sceneChanged;
	static readonly List<string> additive = new List<string>();

	public static void Main(string[] pArgs)
	{
		if (pArgs.Length > 0)
		{
			Console.WriteLine(Usage);
			return;
		}
		SceneKit.Install();
		bool quit = false;
		// A reported "quit" stops the loop only after the current line and its Show have finished,
		// because quit is tested at the top of the loop.
		Engine.Reported += line =>
		{
			Console.WriteLine("  " + line);
			quit |= line == "quit";
		};
		SceneManager.sceneLoaded += (scene, mode) =>
		{
			// An additive scene (a level's extra part) is only noted: the host builds nothing for it.
			if (mode == LoadSceneMode.Additive)
			{
				additive.Add(scene.name);
			}
			// The flag uses |=, so a later additive load cannot clear a pending Single load before
			// Show sees it.
			sceneChanged |= mode == LoadSceneMode.Single;
		};
		SceneManager.LoadScene(1);
		// One frame is stepped before the first Show.
		Engine.Step(1);
		Show();
		string input;
		while (!quit && (input = Console.ReadLine()) != null)
		{
			input = input.Trim();
			// Blank lines and lines starting with "#" are neither echoed nor run.
			if (input.Length == 0 || input.StartsWith("#"))
			{
				continue;
			}
			Console.WriteLine("> " + input);
			try
			{
				Do(input);
			}
			catch (Exception e)
			{
				// Reflection wraps a handler's exception in TargetInvocationException, so the
				// inner message is printed. The loop then goes on, and Show still reports whatever
				// changed before the error.
				Console.WriteLine("  error: " + (e is TargetInvocationException && e.InnerException != null ? e.InnerException : e).Message);
			}
			Show();
		}
	}

	/// <summary>
	/// w[0] is the verb, matched in any case. The check against hidden objects uses Find, which
	/// throws if no object matches.
	/// </summary>
	public static void Run(string[] w)
	{
		// A player reaches only what is on screen.
		string verb = w[0].ToLowerInvariant();
		if ((verb == "tap" || verb == "down" || verb == "up" || verb == "drag") && w.Length > 1 && !Find(w[1]).activeInHierarchy)
		{
			throw new Exception(w[1] + " is hidden");
		}
		switch (verb)
		{
			case "tap":
				Tap(w);
				Engine.Step(1);
				break;
			case "down":
			case "up":
				Need(w, 2);
				// This press and release happens at the object's rest point, with zero delta.
				if (Pointer(Find(w[1]), verb == "down" ? "OnPointerDown" : "OnPointerUp", PointerData(Find(w[1]), Vector2.zero)) == 0)
				{
					throw new Exception(w[1] + " takes no pointer");
				}
				Engine.Step(1);
				break;
			case "drag":
				Need(w, 4);
				Drag(Find(w[1]), new Vector2(Number(w[2]), Number(w[3])));
				break;
			case "key":
				Need(w, 2);
				// The key name is matched ignoring case, so "escape" works.
				Input.SetKeyDown((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true));
				Engine.Step(1);
				break;
			case "scroll":
				Need(w, 2);
				// The wheel value lasts one frame and is then reset to 0.
				Input.SetAxis("Mouse ScrollWheel", Number(w[1]));
				Engine.Step(1);
				Input.SetAxis("Mouse ScrollWheel", 0);
				break;
			case "trigger":
			case "collide":
				Need(w, 4);
				Contact(w);
				Engine.Step(1);
				break;
			case "wait":
				Need(w, 2);
				// "2s" becomes Math.Round(2 * 60) = 120 frames and "0.5s" becomes 30. A plain
				// "2.7" is cast straight to 2 frames.
				Engine.Step(w[1].EndsWith("s") ? (int)Math.Round(Number(w[1].TrimEnd('s')) * 60) : (int)Number(w[1]));
				break;
			case "look":
				Need(w, 2);
				Look(Find(w[1]), w.Length > 2 ? w[2] : null);
				break;
			default:
				throw new Exception("unknown line; " + Usage);
		}
	}

	/// <summary>
	/// The count includes the verb, so Need(w, 2) asks for the verb and one more word.
	/// </summary>
	static void Need(string[] w, int pCount)
	{
		if (w.Length < pCount)
		{
			throw new Exception("too few words; " + Usage);
		}
	}

	/// <summary>
	/// The invariant culture means a dot is always the decimal separator, whatever the machine's
	/// locale.
	/// </summary>
	static float Number(string pText)
	{
		return float.Parse(pText, CultureInfo.InvariantCulture);
	}

	/// <summary>Runs one input line (tests can drive the host's grammar with it).</summary>
	public static void Do(string pLine)
	{
		Run(Tokens(pLine).ToArray());
	}

	/// <summary>
	/// This splits the line on spaces. Double quotes group words and are dropped, so tap Label text
	/// "Hello world" gives four words. The space appended to the line flushes the last word, and an
	/// empty "" yields no word.
	/// </summary>
	static IEnumerable<string> Tokens(string pLine)
	{
		bool quoted = false;
		string word = "";
		foreach (char ch in pLine + " ")
		{
			if (ch == '"')
			{
				quoted = !quoted;
			}
			else if (ch == ' ' && !quoted)
			{
				if (word.Length > 0)
				{
					yield return word;
				}
				word = "";
			}
			else
			{
				word += ch;
			}
		}
	}

	// Input

	static void Tap(string[] w)
	{
		Need(w, 2);
		GameObject go = Find(w[1]);
		if (w.Length == 2)
		{
			Click(go);
			return;
		}
		// The handler's component: on the object, else up its parents, else below it.
		List<Component> comps = go.GetComponents<Component>().Concat(go.GetComponentsInParent<Component>(true)).Concat(go.GetComponentsInChildren<Component>(true)).ToList();
		Func<Component, bool> isNamed = c => string.Equals(c.GetType().Name, w[2], StringComparison.OrdinalIgnoreCase);
		List<Component> named = comps.Where(isNamed).ToList();
		// The scene-wide search runs only for a capitalised word followed by at least one more
		// word. It takes the first active component of that type.
		if (named.Count == 0 && char.IsUpper(w[2][0]) && w.Length > 3)
		{
			// An On Click list may call any object of the scene.
			named = AllObjects().Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<Component>()).Where(isNamed).Take(1).ToList();
		}
		// at is the index of the member word. For tap Pause PopUpManager MakePauseNow, a component
		// matches, so at is 3 and there is no argument. For tap Slider value 0.5, at is 2 and the
		// argument is "0.5".
		int at = named.Count > 0 ? 3 : 2;
		Need(w, at + 1);
		string arg = w.Length > at + 1 ? string.Join(" ", w.Skip(at + 1)) : null;
		// Components are tried in order, and the first whose Call succeeds ends the search.
		if (!(named.Count > 0 ? named : comps).Any(c => Call(c, w[at], arg)))
		{
			throw new Exception(w[1] + " has no " + w[at] + (arg == null ? "()" : "(arg)"));
		}
	}

	/// <summary>Calls a public method (its argument parsed to the parameter's type) or sets a property or field.</summary>
	public static bool Call(Component pComponent, string pMember, string pArg)
	{
		foreach (MethodInfo m in pComponent.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public))
		{
			ParameterInfo[] ps = m.GetParameters();
			if (m.Name == pMember && !m.IsSpecialName && (ps.Length == 0 && pArg == null || ps.Length == 1 && (pArg != null || ps[0].ParameterType == typeof(PointerEventData))))
			{
				m.Invoke(pComponent, ps.Length == 0 ? null : new[] { Parse(pArg, ps[0].ParameterType, pComponent.gameObject) });
				return true;
			}
		}
		PropertyInfo p = pComponent.GetType().GetProperty(pMember, BindingFlags.Instance | BindingFlags.Public);
		FieldInfo f = pComponent.GetType().GetField(pMember, BindingFlags.Instance | BindingFlags.Public);
		if (pArg != null && p != null && p.CanWrite)
		{
			p.SetValue(pComponent, Parse(pArg, p.PropertyType, pComponent.gameObject));
			return true;
		}
		if (pArg != null && f != null)
		{
			f.SetValue(pComponent, Parse(pArg, f.FieldType, pComponent.gameObject));
			return true;
		}
		return false;
	}

	/// <summary>
	/// An argument for a UnityEngine.Object type is an object name passed to Find. For a component
	/// type, that object's component of the type is returned. Other types go through
	/// Convert.ChangeType, so "true" becomes a bool and "3" an int.
	/// </summary>
	static object Parse(string pArg, Type pType, GameObject pGo)
	{
		if (pType == typeof(PointerEventData))
		{
			return PointerData(pGo, Vector2.zero);
		}
		if (pType == typeof(string))
		{
			return pArg;
		}
		if (pType.IsEnum)
		{
			return Enum.Parse(pType, pArg, true);
		}
		if (typeof(UnityEngine.Object).IsAssignableFrom(pType))
		{
			GameObject go = Find(pArg);
			return pType == typeof(GameObject) ? go : (object)go.GetComponent(pType);
		}
		return Convert.ChangeType(pArg, pType, CultureInfo.InvariantCulture);
	}

	/// <summary>A click: a Toggle or pointer-click handler gets it; an on-screen button is held for one frame.</summary>
	static void Click(GameObject pGo)
	{
		PointerEventData data = PointerData(pGo, Vector2.zero);
		if (Pointer(pGo, "OnPointerClick", data) > 0)
		{
			return;
		}
		if (Pointer(pGo, "OnPointerDown", data) == 0)
		{
			throw new Exception(pGo.name + " takes no tap; name a handler: tap <object> [<Component>] <Method> [arg]");
		}
		Engine.Step(1);
		Pointer(pGo, "OnPointerUp", data);
	}

	/// <summary>
	/// The press point is a child joystick's start position if there is one, otherwise the object's
	/// position. Only its x and y are used, and position is that point plus pDelta.
	/// </summary>
	static PointerEventData PointerData(GameObject pGo, Vector2 pDelta)
	{
		Joystick stick = pGo.GetComponentInChildren<Joystick>();
		Vector3 start = stick != null ? stick.m_StartPos : pGo.transform.position;
		return new PointerEventData { pressPosition = start, position = new Vector2(start.x, start.y) + pDelta, delta = pDelta, clickCount = 1 };
	}

	/// <summary>Calls the pointer handler of that name on every behaviour of the object; returns how many took it.</summary>
	static int Pointer(GameObject pGo, string pHandler, PointerEventData pData)
	{
		int count = 0;
		foreach (MonoBehaviour b in pGo.GetComponents<MonoBehaviour>())
		{
			MethodInfo m = b.GetType().GetMethod(pHandler, BindingFlags.Instance | BindingFlags.Public, null, new[] { typeof(PointerEventData) }, null);
			if (m != null && b.enabled)
			{
				m.Invoke(b, new object[] { pData });
				count++;
			}
		}
		return count;
	}

	/// <summary>
	/// An unpressed ButtonControl is pressed at its rest point first. The single Moved touch lasts
	/// one frame and is then cleared. OnBeginDrag is optional, but at least one OnDrag handler is
	/// required.
	/// </summary>
	static void Drag(GameObject pGo, Vector2 pDelta)
	{
		PointerEventData data = PointerData(pGo, pDelta);
		ButtonControl control = pGo.GetComponent<ButtonControl>();
		if (control != null && !control.isPressed)
		{
			control.OnPointerDown(PointerData(pGo, Vector2.zero));
		}
		Input.SetTouches(new[] { new Touch { position = data.position, deltaPosition = pDelta, phase = TouchPhase.Moved } });
		Pointer(pGo, "OnBeginDrag", data);
		if (Pointer(pGo, "OnDrag", data) == 0)
		{
			throw new Exception(pGo.name + " takes no drag");
		}
		Engine.Step(1);
		Input.SetTouches(null);
	}

	static void Contact(string[] w)
	{
		GameObject a = Find(w[1]), b = Find(w[2]);
		// The phase is capitalised, so "ENTER" or "enter" both become "Enter".
		string phase = char.ToUpperInvariant(w[3][0]) + w[3].Substring(1).ToLowerInvariant();
		if (w[0].ToLowerInvariant() == "trigger")
		{
			Contacts.Trigger(a, b, phase);
			return;
		}
		// The hit points from a to b. If the two share a position it falls back to forward. The
		// speed defaults to 1. With a at the origin, b at (0, 0, 10) and speed 5, the hit is (0,
		// 0, 5).
		Vector3 direction = b.transform.position - a.transform.position;
		direction = direction.sqrMagnitude > 0 ? direction.normalized : Vector3.forward;
		Vector3 hit = direction * (w.Length > 4 ? Number(w[4]) : 1f);
		// a runs into b: its body has that velocity while the contact is reported (scripts read it).
		Rigidbody body = a.GetComponentInParent<Rigidbody>();
		Vector3 was = body != null ? body.velocity : Vector3.zero;
		// The velocity is set only on a non-kinematic body and restored after the contact, so the
		// next step does not carry the hit on.
		if (body != null && !body.isKinematic)
		{
			body.velocity = hit;
		}
		Contacts.Collide(a, b, phase, hit);
		if (body != null && !body.isKinematic)
		{
			body.velocity = was;
		}
	}

	// Objects

	/// <summary>Every live object, inactive ones too, in hierarchy order.</summary>
	public static List<GameObject> AllObjects()
	{
		foreach (Transform t in (Transform[])UnityEngine.Object.FindObjectsOfType(typeof(Transform)))
		{
			roots.Add(t.root.gameObject);
		}
		roots.RemoveWhere(go => go == null || go.transform.parent != null);
		List<GameObject> all = new List<GameObject>();
		foreach (GameObject root in roots.OrderBy(go => go.GetInstanceID()))
		{
			Walk(root.transform, all);
		}
		return all;
	}

	static void Walk(Transform pTransform, List<GameObject> pAll)
	{
		pAll.Add(pTransform.gameObject);
		foreach (Transform child in pTransform)
		{
			Walk(child, pAll);
		}
	}

	/// <summary>
	/// By name, by Parent/Name path (ancestors in order, not necessarily direct), with "#n" for the
	/// n-th match; active objects are preferred. A component type name finds the object holding it.
	/// </summary>
	public static GameObject Find(string pName)
	{
		int nth = 1;
		int hash = pName.LastIndexOf('#');
		if (hash > 0 && int.TryParse(pName.Substring(hash + 1), out nth))
		{
			pName = pName.Substring(0, hash);
		}
		else
		{
			// TryParse writes 0 when it fails, so nth is set back to 1 and a non-numeric "#" stays
			// part of the name.
			nth = 1;
		}
		string[] path = pName.Split('/');
		List<GameObject> all = AllObjects();
		List<GameObject> found = all.Where(go => Matches(go.transform, path)).ToList();
		if (found.Count == 0)
		{
			// The fallback matches the whole text, slashes included, against component type names,
			// and is case-sensitive.
			found = all.Where(go => go.GetComponents<Component>().Any(c => c.GetType().Name == pName)).ToList();
		}
		List<GameObject> active = found.Where(go => go.activeInHierarchy).ToList();
		// The nth match is counted among active objects when any match is active, and among all
		// matches otherwise.
		List<GameObject> pick = active.Count > 0 ? active : found;
		if (nth < 1 || nth > pick.Count)
		{
			throw new Exception("no object " + pName + (nth > 1 ? "#" + nth : ""));
		}
		return pick[nth - 1];
	}

	/// <summary>
	/// The last path segment must equal the object's name. Earlier segments are matched in order
	/// while climbing the parents, and unmatched ancestors are skipped, so "A/C" matches A/B/C.
	/// </summary>
	static bool Matches(Transform pTransform, string[] pPath)
	{
		if (pTransform.name != pPath[pPath.Length - 1])
		{
			return false;
		}
		int i = pPath.Length - 2;
		for (Transform t = pTransform.parent; t != null && i >= 0; t = t.parent)
		{
			if (t.name == pPath[i])
			{
				i--;
			}
		}
		return i < 0;
	}

	// Output

	static string Name(GameObject pGo)
	{
		Transform parent = pGo.transform.parent;
		return parent == null ? pGo.name : parent.name + "/" + pGo.name;
	}

	/// <summary>Prints what changed for the player since the last call: objects shown or hidden, texts.</summary>
	public static void Show()
	{
		Dictionary<GameObject, View> now = new Dictionary<GameObject, View>();
		List<GameObject> order = AllObjects();
		foreach (GameObject go in order)
		{
			Text text = go.GetComponent<Text>();
			now[go] = new View { on = go.activeInHierarchy, text = text != null ? text.text : null };
		}
		// On a new scene nothing is reported as shown or hidden. Because before is emptied, every
		// visible text is printed once.
		bool fresh = sceneChanged;
		if (fresh)
		{
			Console.WriteLine("  scene: " + SceneManager.GetActiveScene().name);
			sceneChanged = false;
			before = new Dictionary<GameObject, View>();
		}
		foreach (string name in additive)
		{
			Console.WriteLine("  scene: " + name + " (additive)");
		}
		additive.Clear();
		foreach (GameObject go in order)
		{
			View v = now[go];
			bool had = before.TryGetValue(go, out View old);
			// Objects made at play time count once they show on the canvas (markers, level buttons).
			bool seen = had || go.transform is RectTransform;
			// Only the highest object whose state changed is reported, not every child of a panel
			// that was toggled.
			if (!fresh && seen && v.on != (had && old.on) && Topmost(go, now))
			{
				Console.WriteLine("  " + (v.on ? "shown: " : "hidden: ") + Name(go));
			}
			// A text is printed while it is visible, whenever it is new, newly shown or changed.
			// Newlines are flattened to spaces.
			if (v.on && !string.IsNullOrEmpty(v.text) && (!had || !old.on || old.text != v.text))
			{
				Console.WriteLine("  text " + Name(go) + ": " + v.text.Replace("\n", " "));
			}
		}
		before = now;
	}

	/// <summary>
	/// This returns true when the parent's active state did not change, or when the parent is not
	/// in the current snapshot.
	/// </summary>
	static bool Topmost(GameObject pGo, Dictionary<GameObject, View> pNow)
	{
		Transform parent = pGo.transform.parent;
		if (parent == null || !pNow.TryGetValue(parent.gameObject, out View p))
		{
			return true;
		}
		bool had = before.TryGetValue(parent.gameObject, out View old);
		return p.on == (had && old.on);
	}

	/// <summary>
	/// These member names are skipped by Look.
	/// </summary>
	static readonly HashSet<string> noisy = new HashSet<string> { "gameObject", "transform", "tag", "name", "hideFlags", "rectTransform",
		"root", "parent", "hierarchyCount", "hierarchyCapacity", "isActiveAndEnabled", "useGUILayout", "runInEditMode", "lossyScale",
		"worldToLocalMatrix", "localToWorldMatrix", "hasChanged", "right", "up", "forward", "childCount" };

	/// <summary>Prints the public fields and properties of the object's components, as the inspector shows them.</summary>
	static void Look(GameObject pGo, string pComponent)
	{
		Console.WriteLine("  " + Name(pGo) + (pGo.activeInHierarchy ? "" : " (hidden)") + " layer " + pGo.layer + " at " + pGo.transform.position);
		foreach (Component c in pGo.GetComponents<Component>())
		{
			if (pComponent != null && !string.Equals(c.GetType().Name, pComponent, StringComparison.OrdinalIgnoreCase))
			{
				continue;
			}
			Console.WriteLine("  [" + c.GetType().Name + "]");
			for (Type t = c.GetType(); t != null && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MemberInfo m in t.GetMembers(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
				{
					if (noisy.Contains(m.Name) || m.GetCustomAttribute<ObsoleteAttribute>() != null)
					{
						continue;
					}
					try
					{
						if (m is FieldInfo f)
						{
							Console.WriteLine("    " + f.Name + " = " + Format(f.GetValue(c), 0));
						}
						else if (m is PropertyInfo p && p.CanRead && p.GetIndexParameters().Length == 0)
						{
							Console.WriteLine("    " + p.Name + " = " + Format(p.GetValue(c), 0));
						}
					}
					catch (Exception)
					{
					}
				}
			}
		}
	}

	/// <summary>
	/// The o == null test catches Unity objects whose equality operator reports them as null.
	/// Strings are handled before IEnumerable, so they are not listed char by char. Floats keep up
	/// to three decimals, so 1.23456 gives "1.235". Lists show their first 8 items and then the
	/// count. Nesting stops at depth 2.
	/// </summary>
	static string Format(object pValue, int pDepth)
	{
		if (pValue is UnityEngine.Object o)
		{
			return o == null ? "null" : o is Component comp ? comp.name + " (" + comp.GetType().Name + ")" : o.name;
		}
		if (pValue == null)
		{
			return "null";
		}
		if (pValue is string s)
		{
			return "\"" + s + "\"";
		}
		if (pValue is float x)
		{
			return x.ToString("0.###", CultureInfo.InvariantCulture);
		}
		if (pValue is IEnumerable list && pDepth < 2)
		{
			List<string> items = list.Cast<object>().Select(i => Format(i, pDepth + 1)).ToList();
			return "[" + string.Join(", ", items.Take(8)) + (items.Count > 8 ? ", ... (" + items.Count + ")" : "") + "]";
		}
		Type type = pValue.GetType();
		if (type.IsClass && type.IsSerializable && pDepth < 2 && type.Assembly != typeof(object).Assembly)
		{
			return "{" + string.Join(", ", type.GetFields(BindingFlags.Instance | BindingFlags.Public).Select(f => f.Name + "=" + Format(f.GetValue(pValue), pDepth + 1))) + "}";
		}
		string text = Convert.ToString(pValue, CultureInfo.InvariantCulture);
		if (type.IsValueType && text == type.FullName && pDepth < 2)
		{
			// A struct without its own ToString (a joint's motor, limits, drive): its values.
			return "{" + string.Join(", ", type.GetProperties(BindingFlags.Instance | BindingFlags.Public).Where(p => p.GetIndexParameters().Length == 0)
				.Select(p => p.Name + "=" + Format(p.GetValue(pValue), pDepth + 1))) + "}";
		}
		return text;
	}
}
