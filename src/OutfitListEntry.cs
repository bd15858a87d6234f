/*
 * One button row serves both outfit parts and levels. Selecting an unlocked entry sets the outfit
 * part in CharacterCustomizer or the preferred level in LevelManager. Each frame it shows either
 * its text or the unlock level, and picks the locked colour or alternating row colours by
 * listIndex.
 */
using UnityEngine;
using UnityEngine.UI;

public class OutfitListEntry : MonoBehaviour {
	public enum ListEntryType {
		Outfit,
		Level
	}

	public int index = -1;
	public int listIndex = -1;
	public OutfitManager.OutfitPartType category;
	public OutfitManager.OutfitPartInfo itemInfo;
	public string text;
	public Text textView;
	Button button;
	public ListEntryType entryType;
	public Color idleColor0;
	public Color idleColor1;
	public Color lockedColor;

	// Use this for initialization
	void Start () {
		button = GetComponent<Button>();
		transform.localScale = Vector3.one;
		transform.localPosition = transform.localPosition + new Vector3(0f, 0f, 10f);
	}
	
	// Update is called once per frame
	void Update () {
		transform.localScale = Vector3.one;
		textView.text = isLocked ? "UNLOCKS AT LEVEL " + itemInfo.unlockLevel : text;
		ColorBlock c = button.colors;
		c.normalColor = isLocked ? lockedColor : (listIndex % 2 == 0 ? idleColor0 : idleColor1);
		button.colors = c;
	}

	public void OnSelected() {
		if (isLocked) {
			return;
		}

		switch (entryType) {
		case ListEntryType.Outfit:
			CharacterCustomizer.instance.Set(category, index);
			CharacterCustomizer.instance.HideAllLists();
			break;
		case ListEntryType.Level:
			if (LevelManager.instance.SetPreferredLevel(listIndex, false)) {
				LevelSelection.instance.OnLevelChanged();
			}
			LevelSelection.instance.HideLevelList();
			break;
		}
	}

	public void SetInfo(int unlockLevel) {
		itemInfo = new OutfitManager.OutfitPartInfo() {
			unlockLevel = unlockLevel
		};
	}

	/// <summary>
	/// An entry without itemInfo is never locked. Otherwise it is locked while its unlockLevel is
	/// above PlayerLevel.CurrentLevel, for example 5 against a current level of 3.
	/// </summary>
	bool isLocked {
		get {
			if (itemInfo == null) {
				return false;
			}
			return itemInfo.unlockLevel > PlayerLevel.CurrentLevel;
		}
	}
}
