// Stand-in for Unity's UnityEngine.UI: graphics, text, image, toggle, slider, dropdown and layout components keep their values; value changes raise the events as Unity does.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public abstract class Graphic : UIBehaviour
	{
		public Color color = Color.white;
		public RectTransform rectTransform { get { return GetComponent<RectTransform>(); } }
	}

	public class Text : Graphic
	{
		public virtual string text { get; set; } = "";
	}

	public class Image : Graphic
	{
		public Sprite sprite;

		// Sizes the rect to the sprite's pixel size.
		public virtual void SetNativeSize()
		{
			RectTransform rt = rectTransform;
			if (sprite != null && rt != null) rt.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
		}
	}

	// A click flips isOn; setting isOn to a new value raises onValueChanged.
	public class Toggle : UIBehaviour, IPointerClickHandler
	{
		public class ToggleEvent : UnityEvent<bool> { }
		public ToggleEvent onValueChanged = new ToggleEvent();
		private bool on;

		public bool isOn {
			get { return on; }
			set { if (on == value) return; on = value; onValueChanged.Invoke(on); }
		}

		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (IsActive()) isOn = !isOn;
		}
	}

	// value is clamped to minValue..maxValue (rounded with wholeNumbers); a change raises onValueChanged.
	public class Slider : UIBehaviour
	{
		public class SliderEvent : UnityEvent<float> { }
		public SliderEvent onValueChanged = new SliderEvent();
		public float minValue = 0f;
		public float maxValue = 1f;
		public bool wholeNumbers;
		private float current;

		public virtual float value {
			get { return current; }
			set {
				float v = Mathf.Clamp(value, minValue, maxValue);
				if (wholeNumbers) v = (float)System.Math.Round(v);
				if (current == v) return;
				current = v;
				onValueChanged.Invoke(v);
			}
		}
	}

	// A change of value raises onValueChanged (the game gives the dropdown no options to clamp to).
	public class Dropdown : UIBehaviour
	{
		public class DropdownEvent : UnityEvent<int> { }
		public DropdownEvent onValueChanged = new DropdownEvent();
		private int current;

		public int value {
			get { return current; }
			set {
				if (current == value) return;
				current = value;
				onValueChanged.Invoke(value);
			}
		}
	}

	public class CanvasScaler : UIBehaviour
	{
		public Vector2 referenceResolution = new Vector2(800, 600);
	}

	public class RectOffset
	{
		public int top;
	}

	public class GridLayoutGroup : UIBehaviour
	{
		public RectOffset padding = new RectOffset();
	}
}
