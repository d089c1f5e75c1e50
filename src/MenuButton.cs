using UnityEngine;

/// <summary>
/// Runs in edit mode too, so the button tracks its target while the scene is edited; canvas must be
/// assigned or SetPosition throws once followObject is set.
/// </summary>
[ExecuteInEditMode]
public class MenuButton : MonoBehaviour 
{
	public Transform followObject;
	public Canvas canvas;
	
	public MenuButton()
	{
	}

	void Awake() 
	{
	
	}

	void Start () 
	{	
		SetPosition();
	}
	
	// Update is called once per frame
	void Update () 
	{
		SetPosition();
	}

	void SetPosition()
	{
		if (followObject == null)
			return;

		RectTransform UI_Element = this.GetComponent<RectTransform>();	
		RectTransform CanvasRect = canvas.GetComponent<RectTransform>();

		//then calculate ViewportPosition:
		Vector3 ViewportPosition = Camera.main.WorldToViewportPoint(followObject.transform.position); 
		// A point behind the camera has negative z and mirrored x/y; flipping the whole vector
		// keeps the button on the correct side instead of jumping.
		if (ViewportPosition.z < 0)
		{
			ViewportPosition *= -1f;
		}
		//then calculate ScreenPosition:
		Vector2 ScreenPosition = new Vector2(ViewportPosition.x * CanvasRect.sizeDelta.x - CanvasRect.sizeDelta.x * 0.5f,
											ViewportPosition.y * CanvasRect.sizeDelta.y - CanvasRect.sizeDelta.y * 0.5f);
		
		//now you can set the position of the ui element:
		UI_Element.localPosition=ScreenPosition;		
	}
}
