/*
 * Slides a ribbon on x toward openPosition or closedPosition, based on its state, in unscaled time
 * so it moves while the game is paused. Show asks the parent group, which MenuRibbonGroup assigns
 * at Start, to open this ribbon and close its siblings.
 */
using UnityEngine;

public class MenuRibbon : MonoBehaviour {

	public enum RibbonState {
		Opened,
		Closed
	}

	public RibbonState state = RibbonState.Closed;
	public float closedPosition = -80f;
	public float openPosition;

	[HideInInspector]
	public MenuRibbonGroup parent;
	RectTransform rect;

	// Use this for initialization
	void Start () {
		rect = GetComponent<RectTransform>();
	}
	
	// Update is called once per frame
	void Update () {
		rect.localPosition = Vector3.Lerp(rect.localPosition, new Vector3(state == RibbonState.Closed ? closedPosition : openPosition, rect.localPosition.y, rect.localPosition.z), Time.unscaledDeltaTime * 20f);
	}

	public void Show() {
		if (parent) {
			parent.ShowRibbon(this);
		}
	}
}
