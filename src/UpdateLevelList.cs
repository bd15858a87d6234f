/*
 * Builds the level list at Start with one entry per LevelManager level. Each entry's indices are
 * set to the level's position, and it gets the level's unlock level so it can show as locked.
 */
using UnityEngine;

public class UpdateLevelList : MonoBehaviour {
	public OutfitListEntry entryPrefab;
	public Transform contentList;
	
	// Use this for initialization
	void Start () {
		for (int i = 0; i < LevelManager.instance.levels.Length; i++) {
			OutfitListEntry entryView = (OutfitListEntry) Instantiate(entryPrefab);
			entryView.text = LevelManager.instance.levels[i].friendlyName;
			entryView.entryType = OutfitListEntry.ListEntryType.Level;
			entryView.index = i;
			entryView.listIndex = i;
			entryView.transform.SetParent(contentList);

			entryView.SetInfo(LevelManager.instance.levels[i].unlockLevel);
		}
	}
}
