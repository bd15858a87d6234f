// Stand-in for the game engine (UnityEngine): the UI selection and pointer events (UnityEngine.EventSystems).
namespace UnityEngine.EventSystems
{
	/// <summary>A plain object, not a component: one always exists as current.</summary>
	public class EventSystem
	{
		public static EventSystem current { get; private set; } = new EventSystem();

		public GameObject currentSelectedGameObject { get; private set; }

		public void SetSelectedGameObject(GameObject selected)
		{
			currentSelectedGameObject = selected;
		}

		/// <summary>Clears the selection; called by Engine.Reset.</summary>
		internal static void Reset()
		{
			current.currentSelectedGameObject = null;
		}
	}

	public class PointerEventData
	{
		public PointerEventData(EventSystem eventSystem)
		{
		}

		public Vector2 position { get; set; }
	}

	public interface IPointerDownHandler
	{
		void OnPointerDown(PointerEventData eventData);
	}

	public interface IPointerUpHandler
	{
		void OnPointerUp(PointerEventData eventData);
	}

	public interface IDragHandler
	{
		void OnDrag(PointerEventData eventData);
	}
}
