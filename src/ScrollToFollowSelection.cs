using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Collects the buttons at Start; Update computes nothing from them yet.
/// </summary>
public class ScrollToFollowSelection : MonoBehaviour {
	public GameObject contentRoot;
	UnityEngine.UI.Button[] buttons;

	// Use this for initialization
	void Start () {
		buttons = contentRoot.GetComponentsInChildren<Button>();
	}
	
	// Update is called once per frame
	void Update () {
		float target = 0f;

		for (int i = 0; i < buttons.Length; i++) {
		}
	}
}
