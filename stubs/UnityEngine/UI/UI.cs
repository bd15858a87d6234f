// Stand-in for the game engine (UnityEngine): UI widgets (UnityEngine.UI), holding state for the host to read.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		public Color color = Color.white;
	}

	public class Image : Graphic
	{
		float fill = 1f;

		/// <summary>Kept within 0..1.</summary>
		public float fillAmount
		{
			get { return fill; }
			set { fill = Mathf.Clamp01(value); }
		}
	}

	public class Text : Graphic
	{
		public string text = "";
		public int fontSize = 14;
	}

	public struct ColorBlock
	{
		public Color normalColor;
	}

	public struct Navigation
	{
		public enum Mode { None, Horizontal, Vertical, Automatic, Explicit }

		public Mode mode;
		public Selectable selectOnUp, selectOnDown, selectOnLeft, selectOnRight;
	}

	public class Selectable : MonoBehaviour
	{
		public Navigation navigation = new Navigation { mode = Navigation.Mode.Automatic };
		public ColorBlock colors = new ColorBlock { normalColor = Color.white };

		/// <summary>Makes this object the EventSystem's current selection.</summary>
		public void Select()
		{
			EventSystem.current.SetSelectedGameObject(gameObject);
		}
	}

	public class Button : Selectable
	{
		/// <summary>Invoked by the host's click; a plain UnityEvent so Instantiate copies its listeners.</summary>
		public UnityEvent onClick = new UnityEvent();
	}

	public class ScrollRect : MonoBehaviour
	{
		public RectTransform content;
		float vertical = 1f;

		/// <summary>1 is the top of the content, 0 the bottom; kept within 0..1.</summary>
		public float verticalNormalizedPosition
		{
			get { return vertical; }
			set { vertical = Mathf.Clamp01(value); }
		}
	}
}
