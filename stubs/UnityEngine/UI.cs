// Stand-in for the Unity engine: the UI components, pointer events and events that the scripts use.
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		readonly List<UnityAction> listeners = new List<UnityAction>();
		public void AddListener(UnityAction call) => listeners.Add(call);
		public void Invoke()
		{
			foreach (UnityAction call in listeners.ToArray()) call();
		}
	}
}

namespace UnityEngine.UI
{
	/// <summary>
	/// Unlike Unity's Button, this stub answers no pointer events itself.
	/// </summary>
	public class Button : MonoBehaviour
	{
		public bool interactable = true;
		public Events.UnityEvent onClick = new Events.UnityEvent();
	}

	public class Image : MonoBehaviour
	{
		public Sprite sprite;
	}

	public class Text : MonoBehaviour
	{
		public string text = "";
		public Color color;
	}
}

namespace UnityEngine.EventSystems
{
	public class PointerEventData
	{
		public Vector2 position;
	}

	public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }
	public interface IDragHandler { void OnDrag(PointerEventData eventData); }
}
