using UnityEngine;

/// <summary>
/// The Versus scene's match: the player left standing wins the round. Round wins are static, so
/// they carry over Retry until the menu starts a new game.
/// </summary>
public class VersusGame : GameManager
{
	public static bool isNewGame;
	static int[] wins = new int[2];

	protected override void Awake()
	{
		if(isNewGame)
		{
			wins = new int[2];
			isNewGame = false;
		}
		base.Awake();
	}

	/// <summary>
	/// A round that times out with both players standing has no winner.
	/// </summary>
	protected override void EndMatch()
	{
		if(GetStandingPlayers().Count == 1)
		{
			wins[GetStandingPlayers()[0].stats.playerIndex]++;
		}
		base.EndMatch();
	}

	public override string GetScoreString(int playerIndex)
	{
		return wins[playerIndex].ToString();
	}
}
