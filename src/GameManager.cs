/*
 * Awake sets the static instance, sizes scores by game mode and instantiates the chosen level, so
 * its Spawnpoints exist by Start. Start then spawns one human per score slot and, outside Versus,
 * a CPU fighter at each AI spawnpoint. OnKnockout scores and queues the replacement of CPU
 * fighters, while Update runs the clock and checks the humans still standing. Once the match ends,
 * isGameOver stops Update, and EndMatch and GetScoreString are virtual so VersusGame can count
 * round wins instead.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Runs a match: instantiates the selected level, spawns the humans and CPU fighters, scores
/// humans' knockouts of CPU fighters, replaces knocked-out CPU fighters and ends the match once.
/// </summary>
public class GameManager : MonoBehaviour
{
	public enum GameMode { ArenaSingle, ArenaCoop, Versus };
	public static GameMode gameMode;
	public static GameManager instance {get; set;}

	public Character characterPrefab;
	public Hud hud;
	public Material indicatorMaterial;
	public float matchTime = 90f;
	public float respawnDelay = 3f;

	[HideInInspector]
	public List<Character> playerInstances = new List<Character>();
	int[] scores;
	float timeLeft;
	bool isGameOver;
	List<Spawnpoint> aiSpawnpoints = new List<Spawnpoint>();

	protected virtual void Awake()
	{
		instance = this;
		CharacterInput.Reset();
		// The length of scores also sets how many humans Start spawns: one in ArenaSingle, two in
		// ArenaCoop and Versus.
		scores = new int[gameMode == GameMode.ArenaSingle ? 1 : 2];
		Instantiate(LevelManager.instance.levels[LevelManager.instance.selectedLevel]);
	}

	void Start()
	{
		StatisticsManager.OnGameStarted();
		GameServices.instance.StartRecording();
		timeLeft = matchTime;
		Spawnpoint[] spawnpoints = FindObjectsOfType<Spawnpoint>();
		// Humans are spawned in player order, so playerInstances[i] is player i.
		for(int i = 0; i < scores.Length; i++)
		{
			// Only the first Player spawnpoint with a matching index is used, and an index with no
			// such spawnpoint gets no fighter.
			foreach(Spawnpoint sp in spawnpoints)
			{
				if(sp.spawnType == Spawnpoint.SpawnType.Player && sp.playerIndex == i)
				{
					SpawnPlayer(sp, i);
					break;
				}
			}
		}
		// Versus has no CPU fighters, so aiSpawnpoints stays empty there.
		if(gameMode == GameMode.Versus) return;
		foreach(Spawnpoint sp in spawnpoints)
		{
			if(sp.spawnType == Spawnpoint.SpawnType.AI)
			{
				// Kept so that Replace can respawn a knocked-out CPU fighter at one of them.
				aiSpawnpoints.Add(sp);
				SpawnAI(sp);
			}
		}
	}

	Character Spawn(Spawnpoint sp)
	{
		return (Character)Instantiate(characterPrefab, sp.transform.position, sp.transform.rotation);
	}

	void SpawnPlayer(Spawnpoint sp, int i)
	{
		Character c = Spawn(sp);
		CharacterInput input;
		// Touch input is chosen whenever the device supports touch, and keyboard input otherwise.
		if(Input.touchSupported)
		{
			TouchscreenInput touch = c.gameObject.AddComponent<TouchscreenInput>();
			touch.playerIndex = i;
			input = touch;
		}
		else
		{
			KeyboardInput keyboard = c.gameObject.AddComponent<KeyboardInput>();
			keyboard.playerIndex = i;
			input = keyboard;
		}
		input.characterColor = PlayerIndicator.playerColors[i];
		c.GetComponent<CharacterStats>().playerIndex = i;
		PlayerIndicator indicator = c.hip.gameObject.AddComponent<PlayerIndicator>();
		indicator.playerIndex = i;
		indicator.material = indicatorMaterial;
		c.GetComponent<CharacterOutfit>().SetPlayerOutfit(i);
		playerInstances.Add(c);
	}

	void SpawnAI(Spawnpoint sp)
	{
		Character c = Spawn(sp);
		c.gameObject.AddComponent<AICharacter>();
		c.GetComponent<CharacterOutfit>().RandomizeOutfit();
	}

	/// <summary>
	/// The attacker is null for a weapon without an owner; such knockouts score for nobody.
	/// </summary>
	public void OnKnockout(Character attacker, Character victim)
	{
		// Only CPU victims are scored and replaced; a human who is knocked out is noticed by
		// Update through stats.isAlive.
		if(victim.stats.controllerType != CharacterInput.InputType.CPU) return;
		if(attacker && attacker.stats.controllerType == CharacterInput.InputType.Human)
		{
			// playerIndex indexes scores, so in ArenaSingle only player 0 has a slot.
			scores[attacker.stats.playerIndex]++;
		}
		StartCoroutine(Replace(victim));
	}

	IEnumerator Replace(Character victim)
	{
		// The body stays for respawnDelay seconds. The new fighter goes to a random AI spawnpoint,
		// not necessarily the victim's own, since the integer Random.Range excludes Count and
		// gives 0 to Count-1.
		yield return new WaitForSeconds(respawnDelay);
		Destroy(victim.gameObject);
		SpawnAI(aiSpawnpoints[Random.Range(0, aiSpawnpoints.Count)]);
	}

	void Update()
	{
		if(isGameOver) return;
		// Clamped at zero so the clock never goes negative.
		timeLeft = Mathf.Max(0f, timeLeft - Time.deltaTime);
		int standing = GetStandingPlayers().Count;
		// With two humans in Versus, one going down leaves standing at 1 and ends the round; in
		// the arenas the match goes on until time runs out or no human is left standing.
		if(timeLeft <= 0f || standing == 0 || (gameMode == GameMode.Versus && standing <= 1))
		{
			// Set before EndMatch so the end runs only once.
			isGameOver = true;
			EndMatch();
		}
	}

	protected List<Character> GetStandingPlayers()
	{
		return playerInstances.FindAll(c => c.stats.isAlive);
	}

	protected virtual void EndMatch()
	{
		hud.OnGameOver();
	}

	public string GetTimeLeftString()
	{
		// Rounded up, so 61.2 seconds becomes 62 and shows "1:02", and 0.4 shows "0:01"; "0:00"
		// appears only once timeLeft reaches zero.
		int seconds = (int)System.Math.Ceiling(timeLeft);
		return seconds / 60 + ":" + (seconds % 60).ToString("00");
	}

	public virtual string GetScoreString(int playerIndex)
	{
		return scores[playerIndex].ToString();
	}

	/// <summary>
	/// All humans' knockouts of CPU fighters in this match.
	/// </summary>
	public int GetCombinedScore()
	{
		int sum = 0;
		foreach(int s in scores) sum += s;
		return sum;
	}

	public string GetCombinedScoreString()
	{
		return GetCombinedScore().ToString();
	}
}
