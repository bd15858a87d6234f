/*
 * Drives the in-game overlay. On its first Update it links a status indicator to each player's
 * stats from gameManager and fades out the entry mask. Only after that fade ends does it handle
 * Escape, ease the dim mask toward targetFadeValue, refresh the timer and run the game-over
 * countdown. PauseGame and OnGameOver share targetFadeValue, isGameOver and two queues: pausing
 * hides the visible indicators and touch inputs and queues them, and resuming replays the queues
 * to show them again. Once isGameOver is set, pausing is refused, and two unscaled seconds later
 * the game-over menu opens.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class Hud : MonoBehaviour {
	public GameManager gameManager;
	public PlayerStatusIndicator[] playerStatusIndicators;

	public float targetFadeValue;
	public Image fadeMask;
	public Image entryFadeMask;

	private float fadeValue = 1f;
	private float entryFade = 1f;
	/// <summary>
	/// Holds only the indicators that were visible when the game paused, so ShowHUD restores
	/// exactly those and leaves the others hidden.
	/// </summary>
	private Queue<PlayerStatusIndicator> activeIndicators = new Queue<PlayerStatusIndicator>();
	private Queue<GameObject> activeInputs = new Queue<GameObject>();

	private bool isInitialized;

	public GameObject[] touchscreenInputs;

	public Text gameTimer;

	public MenuRibbonGroup pauseMenu;
	public MenuRibbonGroup gameOverMenu;

	public Button pauseMenuDefaultButton;
	public Button gameOverDefaultButton;

	public GameObject everyplayRibbon;
	/// <summary>
	/// Unscaled seconds between game over and opening the game-over menu. UpdateVisibility counts
	/// it down and never resets it, so the menu opens once.
	/// </summary>
	private float timeToShow = 2f;
	private bool isGameOver;

	void Awake () {
		
	}

	/// <summary>
	/// Static, so the count survives scene loads. Retry shows an ad when the value before its
	/// increment is 0, 3, 6 and so on, which is the first retry and every third one after.
	/// </summary>
	static int adPlayCount = 0;

	void Start () {
	}

	// Update is called once per frame
	void Update () {
		// Runs once, on the first Update. Every indicator is hidden first, so only those matched
		// to a player below end up visible.
		if (!isInitialized) {
			isInitialized = true;
			entryFade = 1f;
			targetFadeValue = 0f;
			fadeValue = 0f;
			fadeMask.color = new Color(0f, 0f, 0f, fadeValue);
			if (fadeValue <= 0f && fadeMask.gameObject.activeSelf) {
				fadeMask.gameObject.SetActive(false);
			} else {
				fadeMask.gameObject.SetActive(true);
			}

			for (int i = 0; i < playerStatusIndicators.Length; i++) {
				playerStatusIndicators[i].gameObject.SetActive(false);
			}

			// Indicator i shows player i, so the array must be at least as long as
			// playerInstances.
			if (gameManager.playerInstances.Count == 1) {
				playerStatusIndicators[0].gameObject.SetActive(true);
				playerStatusIndicators[0].stats = gameManager.playerInstances[0].stats;
			} else {
				for (int i = 0; i < gameManager.playerInstances.Count; i++) {
					playerStatusIndicators[i].gameObject.SetActive(true);
					playerStatusIndicators[i].stats = gameManager.playerInstances[i].stats;
				}
			}
		} else {
			// The alpha drops by a share of what remains each frame: at 60 fps, 1 becomes about
			// 0.967. Below 0.01 the mask object is destroyed and the rest of the HUD logic starts.
			if (entryFade > 0.01f) {
				entryFadeMask.color = new Color(0f, 0f, 0f, entryFade);
				entryFade = Mathf.Lerp(entryFade, 0f, Time.unscaledDeltaTime * 2f);
				if (entryFade <= 0.01f) {
					entryFade = 0f;
					Destroy(entryFadeMask.gameObject);
				}
			} else {
				if(Input.GetKeyDown(KeyCode.Escape)) {
					PauseGame();
				}

				fadeMask.color = new Color(0f, 0f, 0f, fadeValue);
				// The mask is switched off once it is nearly transparent, so it no longer covers
				// the UI.
				fadeMask.gameObject.SetActive(fadeValue > 0.01f);
				// Unscaled time keeps this fade moving while Time.timeScale is 0 during a pause.
				fadeValue = Mathf.Lerp(fadeValue, targetFadeValue, Time.unscaledDeltaTime * 2f);

				gameTimer.text = gameManager.GetTimeLeftString();

				UpdateVisibility();
			}
		}
	}

	public void ExitToMenu() {
		StatisticsManager.instance.Save();
		GameServices.instance.StopRecording();

		// An ad is shown on leaving only after game over, not when leaving from the pause menu.
		if (isGameOver) {
			GameServices.instance.ShowAD();
		}
		// Time.timeScale carries across scene loads, so it is restored here in case the player
		// leaves from the paused state.
		Time.timeScale = 1f;
		Application.LoadLevel("Menu");
	}

	public void Retry() {
		StatisticsManager.instance.Save();
		if (Hud.adPlayCount % 3 == 0) {
			GameServices.instance.ShowAD();
		}
		Hud.adPlayCount++;
		Time.timeScale = 1f;
		Application.LoadLevel("Advertising");
		AdScreen.levelToLoad = Application.loadedLevel;
	}

	public void ShareReplay() {
		GameServices.instance.ShareReplay();
	}

	public void WatchReplay() {
		GameServices.instance.WatchReplay();
	}

	void UpdateVisibility() {
		// After game over, reaching zero opens the game-over menu with dimming. It passes the
		// mode, and for arena modes the combined score, to the replay metadata, then stops
		// recording.
		if (isGameOver && timeToShow > 0f) {
			timeToShow -= Time.unscaledDeltaTime;

			if (timeToShow <= 0f) {
				everyplayRibbon.SetActive(GameServices.isEveryplayReady);

				Dictionary<string, object> metadata = new Dictionary<string, object>();
				metadata.Add("Game mode", GameManager.gameMode == GameManager.GameMode.ArenaSingle ? "Single Player" : 
					(GameManager.gameMode == GameManager.GameMode.ArenaCoop ? "Coop" : "Versus Match"));

				switch (GameManager.gameMode) {
				case GameManager.GameMode.ArenaSingle:
				case GameManager.GameMode.ArenaCoop:
					targetFadeValue = 0.75f;
					gameOverMenu.state = MenuRibbon.RibbonState.Opened;
					metadata.Add("Knocked out", GameManager.instance.GetCombinedScoreString());
					break;
				case GameManager.GameMode.Versus:
					targetFadeValue = 0.75f;
					gameOverMenu.state = MenuRibbon.RibbonState.Opened;
					break;
				}

				GameServices.instance.SetReplayMetadata(metadata);
				GameServices.instance.StopRecording();
			}
		}
	}

	/// <summary>
	/// Sets isGameOver, which blocks pausing and starts the delayed game-over menu.
	/// </summary>
	public void OnGameOver() {
		StatisticsManager.OnGameEnded();
		isGameOver = true;
		for (int i = 0; i < playerStatusIndicators.Length; i++) {
			if (playerStatusIndicators[i] != null) {
				playerStatusIndicators[i].gameObject.SetActive(false);
			}
		}

		foreach (PlayerStatusIndicator indicator in playerStatusIndicators) {
			indicator.gameObject.SetActive(false);
		}

		foreach (GameObject input in touchscreenInputs) {
			input.gameObject.SetActive(false);
		}

		if (gameOverDefaultButton) {
			gameOverDefaultButton.Select();
		}
	}

	/// <summary>
	/// Toggles the pause: a nonzero time scale means the game is running, so it pauses; zero means
	/// it is paused, so it resumes.
	/// </summary>
	public void PauseGame() {
		if (isGameOver) {
			return;
		}

		if (Time.timeScale != 0f) {
			GameServices.instance.PauseRecording();

			targetFadeValue = 0.75f;
			Time.timeScale = 0f;
			pauseMenu.state = MenuRibbon.RibbonState.Opened;
			// Only objects that are active are queued, so resuming does not show ones that were
			// already hidden before the pause.
			foreach (PlayerStatusIndicator indicator in playerStatusIndicators) {
				if (indicator.gameObject.activeSelf) {
					activeIndicators.Enqueue(indicator);
					indicator.gameObject.SetActive(false);
				}
			}

			foreach (GameObject input in touchscreenInputs) {
				if (input.activeSelf) {
					activeInputs.Enqueue(input);
					input.SetActive(false);
				}
			}

			if (pauseMenuDefaultButton) {
				pauseMenuDefaultButton.Select();
			}
		} else {
			targetFadeValue = 0f;
			Time.timeScale = 1f;
			pauseMenu.state = MenuRibbon.RibbonState.Closed;
			ShowHUD();

			Everyplay.ResumeRecording();
		}
	}

	/// <summary>
	/// Reactivating empties both queues, so the next pause starts with empty queues.
	/// </summary>
	void ShowHUD() {
		while(activeIndicators.Count > 0) {
			activeIndicators.Dequeue().gameObject.SetActive(true);
		}

		while(activeInputs.Count > 0) {
			activeInputs.Dequeue().gameObject.SetActive(true);
		}
	}
}
