/*
 * Slides a group on x between its open and closed positions in world space, and keeps the ribbons
 * below it mutually exclusive. At Start it registers itself as the parent of each child ribbon, so
 * their Show calls reach ShowRibbon, which opens only the given ribbon.
 */
using UnityEngine;

public class MenuRibbonGroup : MonoBehaviour {

	MenuRibbon[] ribbons;

	public MenuRibbon.RibbonState state = MenuRibbon.RibbonState.Closed;
	public float closedPosition = -200f;
	public float openPosition;

	RectTransform rect;

	// Use this for initialization
	void Start () {
		rect = GetComponent<RectTransform>();
		ribbons = GetComponentsInChildren<MenuRibbon>();
		for (int i = 0; i < ribbons.Length; i++) {
			ribbons[i].parent = this;
		}
	}
	
	// Update is called once per frame
	void Update () {
		rect.position = Vector3.Lerp(rect.position, new Vector3(state == MenuRibbon.RibbonState.Closed ? closedPosition : openPosition, rect.position.y, rect.position.z), Time.unscaledDeltaTime * 20f);
	}

	public void ShowRibbon(MenuRibbon ribbon) {
		for (int i = 0; i < ribbons.Length; i++) {
			ribbons[i].state = ribbons[i] == ribbon ? MenuRibbon.RibbonState.Opened : MenuRibbon.RibbonState.Closed;
		}
	}

	public void HideRibbons() {
		for (int i = 0; i < ribbons.Length; i++) {
			ribbons[i].state = MenuRibbon.RibbonState.Closed;
		}
	}
}
