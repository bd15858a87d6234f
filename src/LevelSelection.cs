/*
 * Shows the selected level's name on a button and a level list whose buttons get wrap-around
 * up/down navigation. A static instance lets list entries report a change back. A change refills
 * the black fade to full and updates the label.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelSelection : MonoBehaviour {
	public static LevelSelection instance {
		get;
		private set;
	}

	public Text levelButtonText;

	void Awake() {
		instance = this;
		fadeValue = 1f;
	}

	// Use this for initialization
	void Start () {
		fadeValue = 1f;
		levelButtonText.text = "LEVEL: " + LevelManager.instance.levels[LevelManager.instance.selectedLevel].friendlyName;

		levelList.SetActive(true);
	}

	public Image blackFade;
	float fadeValue = 1f;
	bool _listUpdated;
	public GameObject levelList;

	public Button selectOnClose;

	// Update is called once per frame
	void Update () {
		fadeValue = Mathf.Lerp(fadeValue, 0f, Time.unscaledDeltaTime * 2f);
		blackFade.color = new Color(0f, 0f, 0f, fadeValue);

		// Start activates the list and the first Update hides it again; the flag makes this happen
		// only once.
		if (!_listUpdated) {
			levelList.SetActive(false);
			_listUpdated = true;
		}
	}

	public void ShowLevelList() {
		levelList.SetActive(true);
		Button[] buttons = levelList.GetComponentsInChildren<Button>();

		for (int i = 0; i < buttons.Length; i++) {
			Navigation n = buttons[i].navigation;
			// Navigation wraps around: with 4 buttons, down from index 3 goes to 0 and up from
			// index 0 goes to 3.
			int next = (i+1) % buttons.Length;
			int previous = ((i-1) < 0 ? (buttons.Length-1) : (i-1));

			n.mode = Navigation.Mode.Explicit;
			n.selectOnDown = buttons[next];
			n.selectOnUp = buttons[previous];

			buttons[i].navigation = n;
		}
		
		buttons[0].Select();
	}

	public void HideLevelList() {
		levelList.SetActive(false);

		if (selectOnClose) {
			selectOnClose.Select();
		}
	}

	public void OnLevelChanged() {
		fadeValue = 1f;
		levelButtonText.text = "LEVEL: " + LevelManager.instance.levels[LevelManager.instance.selectedLevel].friendlyName;
	}
}
