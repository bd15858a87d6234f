using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The Menu's character editor: one list of entries per part type, and the chosen parts saved per
/// player and shown on the peaceful preview fighter. instance stays set after the Menu is gone;
/// the matches only call Load, which reads nothing but PlayerPrefs.
/// </summary>
public class CharacterCustomizer : MonoBehaviour
{
	public static CharacterCustomizer instance {get; private set;}

	public OutfitListEntry entryPrefab;
	/// <summary>
	/// Indexed by (int)OutfitManager.OutfitPartType.
	/// </summary>
	public ScrollRect[] lists;
	public CharacterOutfit preview;

	int editedPlayer;

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		for(int t = 0; t < lists.Length; t++)
		{
			OutfitManager.OutfitPartType type = (OutfitManager.OutfitPartType)t;
			int listIndex = 0;
			if(type != OutfitManager.OutfitPartType.Skin)
			{
				AddEntry(type, -1, listIndex++, "NONE");
			}
			for(int i = 0; i < OutfitManager.instance.GetCount(type); i++)
			{
				OutfitManager.OutfitPartInfo info = OutfitManager.instance.GetPart(type, i);
				AddEntry(type, i, listIndex++, info.friendlyName).SetInfo(info.unlockLevel);
			}
		}
		HideAllLists();
		SelectPlayer(0);
	}

	OutfitListEntry AddEntry(OutfitManager.OutfitPartType type, int index, int listIndex, string text)
	{
		OutfitListEntry entry = (OutfitListEntry)Instantiate(entryPrefab);
		entry.entryType = OutfitListEntry.ListEntryType.Outfit;
		entry.category = type;
		entry.index = index;
		entry.listIndex = listIndex;
		entry.text = text;
		entry.transform.SetParent(lists[(int)type].content);
		return entry;
	}

	public void ShowList(int type)
	{
		HideAllLists();
		lists[type].gameObject.SetActive(true);
		lists[type].content.GetComponentInChildren<Button>().Select();
	}

	public void HideAllLists()
	{
		for(int i = 0; i < lists.Length; i++)
		{
			lists[i].gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Makes that player's outfit the edited one and puts it on the preview.
	/// </summary>
	public void SelectPlayer(int player)
	{
		editedPlayer = player;
		preview.SetPlayerOutfit(player);
	}

	public void Set(OutfitManager.OutfitPartType type, int index)
	{
		PlayerPrefs.SetInt(Key(editedPlayer, type), index);
		PlayerPrefs.Save();
		switch(type)
		{
			case OutfitManager.OutfitPartType.Head:
				preview.SetHeadPiece(index);
				return;
			case OutfitManager.OutfitPartType.Face:
				preview.SetFaceProp(index);
				return;
			case OutfitManager.OutfitPartType.Skin:
				preview.skinID = index;
				break;
			case OutfitManager.OutfitPartType.Upper:
				preview.upperID = index;
				break;
			case OutfitManager.OutfitPartType.Lower:
				preview.lowerID = index;
				break;
		}
		preview.UpdateTexture();
	}

	/// <summary>
	/// Unset parts read as skin 0 and -1 (none) for the rest.
	/// </summary>
	public void Load(int playerIndex, out int skin, out int head, out int face, out int upper, out int lower)
	{
		skin = PlayerPrefs.GetInt(Key(playerIndex, OutfitManager.OutfitPartType.Skin), 0);
		head = PlayerPrefs.GetInt(Key(playerIndex, OutfitManager.OutfitPartType.Head), -1);
		face = PlayerPrefs.GetInt(Key(playerIndex, OutfitManager.OutfitPartType.Face), -1);
		upper = PlayerPrefs.GetInt(Key(playerIndex, OutfitManager.OutfitPartType.Upper), -1);
		lower = PlayerPrefs.GetInt(Key(playerIndex, OutfitManager.OutfitPartType.Lower), -1);
	}

	/// <summary>
	/// e.g. "LANRATO_OUTFIT_0_SKIN".
	/// </summary>
	static string Key(int playerIndex, OutfitManager.OutfitPartType type)
	{
		return "LANRATO_OUTFIT_" + playerIndex + "_" + type.ToString().ToUpper();
	}
}
