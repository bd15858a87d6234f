using UnityEngine;

/// <summary>
/// Persistent counter of the match's and the lifetime's punches and knockouts; the end of a
/// match adds the match to the totals and gives the XP.
/// </summary>
public class StatisticsManager : MonoBehaviour
{
	public static StatisticsManager instance {get; private set;}

	int punches, punchesLanded, knockouts, weaponKnockouts;
	int totalPunches, totalPunchesLanded, totalKnockouts, totalWeaponKnockouts, gamesPlayed;
	int infoIndex;

	void Awake()
	{
		if(!instance)
		{
			instance = this;
		}
	}

	void Start()
	{
		totalPunches = PlayerPrefs.GetInt("LANRATO_STATS_PUNCHES", 0);
		totalPunchesLanded = PlayerPrefs.GetInt("LANRATO_STATS_PUNCHES_LANDED", 0);
		totalKnockouts = PlayerPrefs.GetInt("LANRATO_STATS_KNOCKOUTS", 0);
		totalWeaponKnockouts = PlayerPrefs.GetInt("LANRATO_STATS_WEAPON_KNOCKOUTS", 0);
		gamesPlayed = PlayerPrefs.GetInt("LANRATO_STATS_GAMES_PLAYED", 0);
	}

	/// <summary>
	/// Counts for all humans together; the index is not told apart.
	/// </summary>
	public static void OnPlayerPunch(int playerIndex)
	{
		instance.punches++;
	}

	public static void OnPlayerPunchLanded(int playerIndex)
	{
		instance.punchesLanded++;
	}

	public static void OnEnemyKnockedOutWithWeapon()
	{
		instance.weaponKnockouts++;
	}

	public static void OnGameStarted()
	{
		StatisticsManager s = instance;
		s.punches = s.punchesLanded = s.knockouts = s.weaponKnockouts = s.infoIndex = 0;
	}

	/// <summary>
	/// The match's knockouts are the humans' scores in GameManager.
	/// </summary>
	public static void OnGameEnded()
	{
		StatisticsManager s = instance;
		s.knockouts = GameManager.instance.GetCombinedScore();
		s.gamesPlayed++;
		s.totalPunches += s.punches;
		s.totalPunchesLanded += s.punchesLanded;
		s.totalKnockouts += s.knockouts;
		s.totalWeaponKnockouts += s.weaponKnockouts;
		PlayerLevel.instance.AddXP(s.punchesLanded, s.knockouts);
	}

	public void Save()
	{
		PlayerPrefs.SetInt("LANRATO_STATS_PUNCHES", totalPunches);
		PlayerPrefs.SetInt("LANRATO_STATS_PUNCHES_LANDED", totalPunchesLanded);
		PlayerPrefs.SetInt("LANRATO_STATS_KNOCKOUTS", totalKnockouts);
		PlayerPrefs.SetInt("LANRATO_STATS_WEAPON_KNOCKOUTS", totalWeaponKnockouts);
		PlayerPrefs.SetInt("LANRATO_STATS_GAMES_PLAYED", gamesPlayed);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// One line of the match's figures (and the games played), the next one on each call, wrapping.
	/// </summary>
	public string GetStatisticsInfo()
	{
		string[] lines = {
			"PUNCHES THROWN: " + punches,
			"PUNCHES LANDED: " + punchesLanded,
			"KNOCKOUTS: " + knockouts,
			"WEAPON KNOCKOUTS: " + weaponKnockouts,
			"GAMES PLAYED: " + gamesPlayed
		};
		return lines[infoIndex++ % lines.Length];
	}
}
