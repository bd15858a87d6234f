using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Collects the buttons at Start; Update eases its ScrollRect toward the selected one of them,
/// the first at the top (1) and the last at the bottom (0), so a keyboard selection stays in view.
/// </summary>
public class ScrollToFollowSelection : MonoBehaviour {
	public GameObject contentRoot;
	UnityEngine.UI.Button[] buttons;
	ScrollRect scrollRect;

	// Use this for initialization
	void Start () {
		buttons = contentRoot.GetComponentsInChildren<Button>();
		scrollRect = GetComponent<ScrollRect>();
	}
	
	// Update is called once per frame
	void Update () {
		float target = 0f;

		for (int i = 0; i < buttons.Length; i++) {
			if (buttons[i].gameObject == EventSystem.current.currentSelectedGameObject) {
				target = 1f - i / Mathf.Max(1f, buttons.Length - 1);
				scrollRect.verticalNormalizedPosition = Mathf.Lerp(scrollRect.verticalNormalizedPosition, target, Time.unscaledDeltaTime * 10f);
			}
		}
	}
}
