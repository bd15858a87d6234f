using UnityEngine;

/// <summary>
/// Persistent list of the level prefabs, the saved level choice and the scene the loading screen
/// is to load.
/// </summary>
public class LevelManager : MonoBehaviour
{
	public static LevelManager instance {get; private set;}

	public Level[] levels;
	public int selectedLevel;
	public string levelToLoad;
	public bool isLevelLoadRequested;

	void Awake()
	{
		if(!instance)
		{
			instance = this;
		}
	}

	void Start()
	{
		selectedLevel = Mathf.Clamp(PlayerPrefs.GetInt("LANRATO_SELECTED_LEVEL", 0), 0, levels.Length - 1);
	}

	/// <summary>
	/// Refuses an index out of range and, unless allowLocked, a level above the player's level.
	/// </summary>
	public bool SetPreferredLevel(int index, bool allowLocked)
	{
		if(index < 0 || index >= levels.Length || (!allowLocked && levels[index].unlockLevel > PlayerLevel.CurrentLevel))
		{
			return false;
		}

		selectedLevel = index;
		PlayerPrefs.SetInt("LANRATO_SELECTED_LEVEL", index);
		PlayerPrefs.Save();
		return true;
	}
}
