/*
 * Tracks player XP and level across scenes, stored in PlayerPrefs. AddXP turns match results into
 * XP and steps through any level-ups. It queues one progress-bar segment per level touched, for a
 * UI to play back. A later copy of this component destroys its own GameObject.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlayerLevel : MonoBehaviour {

	public static PlayerLevel instance{
		get;
		private set;
	}

	public static int CurrentLevel{
		get{ return instance.level; }
	}

	/// <summary>
	/// One progress-bar segment: start and end fractions within a level, and the level being filled
	/// toward.
	/// </summary>
	public struct LevelingInfo {
		public float leftProgress;
		public float rightProgress;
		public int nextLevel;
	}

	public int baseXPLevel = 100;

	public int xpForKnockout = 10;
	public int xpForLandedPunch = 1;
	public int xpForGamePlayed = 1;

	public Queue<LevelingInfo> levelingInfo;

	bool _showLevelingUI;

	public int levelXPLimits;

	int xp;
	int level;

	public bool levelUpEncountered = false;

	void Awake() {

		if(instance){
			Destroy(this.gameObject);
			return;
		}

		DontDestroyOnLoad(this.gameObject);
		instance = this;

		levelingInfo = new Queue<LevelingInfo>();
	}

	public bool reset;
	public bool unlockAll;

	/// <summary>
	/// With reset, zeros are saved before Load reads them back. unlockAll only changes the
	/// in-memory level, which the next AddXP saves.
	/// </summary>
	void Start () {
		if (reset) {
			xp = 0;
			level = 1; 
			Save();
		}
		Load();
		if(unlockAll) {
			level = 115;
		}
	}

	/// <summary>
	/// Example with baseXPLevel 100, level 1 and xp 90, after one game, 5 punches and 1 knockout.
	/// That earns 16 XP: 10 finish level 1 (segment 0.9 to 1.0), and 6 go into level 2 (0 to 0.03).
	/// The call returns true.
	/// </summary>
	public bool AddXP(int punchesLanded, int knockouts){

		levelUpEncountered = false;
		// Replaced on each call, so the queue holds only this call's segments.
		levelingInfo = new Queue<LevelingInfo>();


		int earnedXP = xpForGamePlayed +
						(punchesLanded * xpForLandedPunch) +
						(knockouts * xpForKnockout);

		LevelingInfo info = new LevelingInfo();
		info.leftProgress = currentLevelProgress;
		info.rightProgress = currentLevelProgress;
		info.nextLevel = level+1;

		// With nothing earned, the loop is skipped. One flat segment is still queued so the UI has
		// something to show.
		if(earnedXP == 0)
			levelingInfo.Enqueue(info);

		while(earnedXP > 0){

			int levelMax = level*baseXPLevel;

			if(xp + earnedXP >= levelMax){
				//LevelUp
				int prevXP = xp;
				// Filling xp to the cap before reading currentLevelProgress makes this segment end
				// at 1.0.
				xp = levelMax;

				earnedXP -= levelMax-prevXP;

				info.rightProgress = currentLevelProgress;
				level += 1;
				xp = 0;

				levelingInfo.Enqueue(info);

				info = new LevelingInfo();
				info.leftProgress = 0.0f;
				info.rightProgress = currentLevelProgress;
				info.nextLevel = level+1;

				levelUpEncountered = true;
			} else {
				xp += earnedXP;
				earnedXP = 0;

				info.rightProgress = currentLevelProgress;
				levelingInfo.Enqueue(info);
			}
		}

		_showLevelingUI = true;

		Save ();

		return levelUpEncountered;

	}

	/// <summary>
	/// One-shot flag: the first read after AddXP returns true and clears it.
	/// </summary>
	public bool showLevelingUI{
		get{ 
			if(_showLevelingUI){
				_showLevelingUI = false;
				return true;
			}
			return false; 
		}
	}

	public int playerLevel{
		get{
			return level;
		}
	}

	public float currentLevelProgress{
		get{
			// Fraction of the current level's cap, clamped to the range 0 to 1.
			return Mathf.Clamp( (float)xp / (level*baseXPLevel), 0.0f, 1.0f);
		}
	}

	public float GetProgress(float _xp, int _level){
		return Mathf.Clamp( _xp/(_level*baseXPLevel), 0.0f, 1.0f);
	}

	/// <summary>
	/// Writes the values AddXP and Start changed. Load reads them back, with defaults of 0 XP and
	/// level 1.
	/// </summary>
	void Save(){
		PlayerPrefs.SetInt("LANRATO_PLAYER_XP", xp);
		PlayerPrefs.SetInt("LANRATO_PLAYER_LEVEL", level);
	}

	void Load(){
		xp = PlayerPrefs.GetInt("LANRATO_PLAYER_XP", 0);
		level = PlayerPrefs.GetInt("LANRATO_PLAYER_LEVEL", 1);
	}

}
