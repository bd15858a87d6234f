/*
 * Turns pointer presses and drags on a UI image into a joystick direction. Each event measures the
 * pointer's offset from the background's start position, moves the knob by that offset and sets
 * direction. Releasing the pointer recentres the knob and sets direction to zero.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class OnScreenJoystick : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler {
	public Image background;
	public Image foreground;
	public int radius = 50;

	public Vector2 direction {
		get;
		private set;
	}

	Vector3 origin;

	// Use this for initialization
	void Start () {
		direction = Vector2.zero;
		origin = background.transform.position;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	private Vector2 Clamp01(Vector2 d) {
		if (d.magnitude > 1f) {
			return d.normalized;
		}

		return d;
	}

	private int touchID = -1;

	public void OnDrag(PointerEventData data) {
		UpdateDirection(data);
	}

	public void OnPointerDown( PointerEventData data ) {
		UpdateDirection(data);
	}

	public void OnPointerUp( PointerEventData data ) {
		foreground.transform.position = origin;
		direction = Vector2.zero;
	}

	private void UpdateDirection(PointerEventData data) {
		Vector3 offset = Vector3.zero;

		int pixels = (int)(data.position.x - origin.x);
		pixels = Mathf.Clamp(pixels, -radius, radius);
		offset.x = pixels;

		pixels = (int)(data.position.y - origin.y);
		pixels = Mathf.Clamp(pixels, -radius, radius);
		offset.y = pixels;

		// Normalizing and then scaling puts the knob on the rim for any nonzero offset: (30, 0)
		// with radius 50 becomes (50, 0). A zero offset stays zero.
		offset = offset.normalized * radius;

		direction = Clamp01(new Vector2(-offset.x, -offset.y));

		foreground.transform.position = new Vector3(origin.x + offset.x, origin.y + offset.y, origin.z + offset.z);
	}
}
