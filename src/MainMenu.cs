/*
 * Runs the main menu. Awake clears GameManager.instance, and Start collects every child ribbon
 * group. A group is opened by closing all of them first. Each frame the chosen button group slides
 * into place and the others slide off to the left, and Escape opens the exit confirmation.
 * Starting a game loads the loading scene and records in LevelManager which game scene to load,
 * chosen by the static game mode.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour {

	public string[] levelList;

	public MenuRibbonGroup mainMenu;
	public MenuRibbonGroup levelSelectionMenu;
	public MenuRibbonGroup characterEditorMenu;
	public MenuRibbonGroup exitGameMenu;

	private MenuRibbonGroup[] ribbonGroups;

	void Awake() {
		// LoadingScreen waits for GameManager.instance to become non-null, so an instance left
		// from an earlier game is cleared here.
		GameManager.instance = null;
	}

	// Use this for initialization
	void Start () {
		ribbonGroups = GetComponentsInChildren<MenuRibbonGroup>();
	}
	
	// Update is called once per frame
	void Update () {
		UpdateMainMenuButtonGroups();
		if (Input.GetKeyDown(KeyCode.Escape)) {
			ShowExitConfirmation();
		}
	}

	public void StartSandbox() {
		Application.LoadLevel("Sandbox");
	}

	public void StartGame() {
		switch (GameManager.gameMode) {
		case GameManager.GameMode.ArenaSingle:
		case GameManager.GameMode.ArenaCoop:
			StartArena();
			break;
		case GameManager.GameMode.Versus:
			StartVersus();
			break;
		}
	}

	private void StartArena() {
		Application.LoadLevel("LoadingScreen");
		LevelManager.instance.isLevelLoadRequested = true;
		LevelManager.instance.levelToLoad = "ArenaGame";
	}

	private void StartVersus() {
		Application.LoadLevel("LoadingScreen");
		LevelManager.instance.isLevelLoadRequested = true;
		VersusGame.isNewGame = true;
		LevelManager.instance.levelToLoad = "VersusGame";
	}

	public void ShowMain() {
		HideAll();
		mainMenu.state = MenuRibbon.RibbonState.Opened;
	}

	/// <summary>
	/// The int is cast directly, so it must match a GameMode value.
	/// </summary>
	public void SetGameMode(int mode) {
		GameManager.gameMode = (GameManager.GameMode) mode;
	}

	public void ShowLevelSelection() {
		HideAll();
		levelSelectionMenu.state = MenuRibbon.RibbonState.Opened;
	}

	/// <summary>
	/// Unlike the other Show methods, this one does not close the other groups, so the editor opens
	/// on top of them.
	/// </summary>
	public void ShowCharacterEditor() {
		characterEditorMenu.state = MenuRibbon.RibbonState.Opened;
	}

	public void HideCharacterEditor() {
		characterEditorMenu.state = MenuRibbon.RibbonState.Closed;
	}

	public void ShowExitConfirmation() {
		HideAll();
		exitGameMenu.state = MenuRibbon.RibbonState.Opened;
	}

	void HideAll() {
		for (int i = 0; i < ribbonGroups.Length; i++) {
			ribbonGroups[i].state = MenuRibbon.RibbonState.Closed;
		}
	}

	public void ShowMainMenuButtonGroup(int index) {
		mainMenuButtonGroup = index;
	}

	void UpdateMainMenuButtonGroups() {
		for (int i = 0; i < mainMenuButtonGroups.Length; i++) {
			// Uses scaled time, unlike the ribbons, so these groups stop moving while
			// Time.timeScale is 0.
			mainMenuButtonGroups[i].transform.localPosition = Vector3.Lerp(mainMenuButtonGroups[i].transform.localPosition,
				i == mainMenuButtonGroup ? new Vector3(100, 0f, 0f) : new Vector3(-2000, 0f, 0f),  Time.deltaTime * 10f);
		}
	}

	public void ExitGame() {
		Application.Quit();
	}

	private int mainMenuButtonGroup;
	public GameObject[] mainMenuButtonGroups;
}
