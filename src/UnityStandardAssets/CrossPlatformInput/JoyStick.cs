/*
 * Moves an on-screen stick within a range around its start position and reports normalized axes
 * through GameGUIController's joystick events. Start scales the range by screen scale, so
 * GameGUIController must already exist.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Zenvavex;

namespace UnityStandardAssets.CrossPlatformInput
{
	public class Joystick : MonoBehaviour
	{
		public Vector3 m_StartPos;
		public RectTransform center;

		public float MovementRange = 130;

		void OnEnable()
		{

		}
		// Use this for initialization
		void Awake ()
		{
			m_StartPos = transform.position;

		}
		
		// Use this for initialization
		void Start ()
		{
			
			MovementRange *= GameGUIController.Instance.ScreenScale;
		}
		
		void UpdateAxes(Vector3 value )
		{
			Vector3 axes = new Vector3();
			// Both reported values end up as the stick's offset from start divided by the range,
			// e.g. 65 right of start with range 130 sends 0.5.
			axes+=m_StartPos-value;
			axes.y = -axes.y;
			axes/= MovementRange;
			GameGUIController.Instance.LeftJoyStickHorizontalSet(-axes.x);
			GameGUIController.Instance.LeftJoyStickVerticalSet(axes.y);
			
		}
		
		
		public void OnDragSet(PointerEventData data)
		{
			Vector3 newPos = Vector3.zero;
			
			// Each axis offset is truncated to whole pixels and clamped, then the vector is
			// clamped to the range, so a diagonal drag to (130, 130) ends near (92, 92).
			float delta = (int)(data.position.x-m_StartPos.x);
			delta = Mathf.Clamp(delta, -MovementRange, MovementRange );
			newPos.x = delta;
			
			delta = (int)(data.position.y-m_StartPos.y);
			delta = Mathf.Clamp(delta, -MovementRange, MovementRange );
			newPos.y = delta;
			
			transform.position = m_StartPos + Vector3.ClampMagnitude(newPos, MovementRange);
			UpdateAxes(transform.position);
			
		}	
		
		public void OnPointerUpSet()
		{
			// Back at rest the axes read zero, so the next touch starts from a centred stick.
			transform.position = m_StartPos;
			UpdateAxes(m_StartPos);
		}
		
		public void OnPointerDownSet(PointerEventData data)
		{
			
		}
	}
}
