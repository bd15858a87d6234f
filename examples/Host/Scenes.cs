using UnityEngine;
using UnityEngine.UI;
using static Prefabs;

/// <summary>
/// The seven scenes in build order, each built as its editor scene would hold it; the scripts do
/// the rest.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Same order as the AddScene calls below.
	/// </summary>
	public static readonly string[] names = { "Splash", "Menu", "LoadingScreen", "ArenaGame", "VersusGame", "Sandbox", "Advertising" };

	public static void Register()
	{
		// Build comes first because every scene builder reads Prefabs' fields.
		Prefabs.Build();
		Engine.AddScene("Splash", Splash);
		Engine.AddScene("Menu", Menu);
		Engine.AddScene("LoadingScreen", () => Txt("Loading Text", Ui<LoadingScreen>("Loading Screen", null).transform, "LOADING..."));
		Engine.AddScene("ArenaGame", () => Match(new GameObject("Game Manager").AddComponent<GameManager>(), false));
		Engine.AddScene("VersusGame", () => Match(new GameObject("Game Manager").AddComponent<VersusGame>(), false));
		Engine.AddScene("Sandbox", () => Match(new GameObject("Game Manager").AddComponent<GameManager>(), true));
		Engine.AddScene("Advertising", () => new GameObject("Ad Screen").AddComponent<AdScreen>());
	}

	static OutfitManager.OutfitPartInfo Info(string name, int unlockLevel, Color c)
	{
		return new OutfitManager.OutfitPartInfo { friendlyName = name, unlockLevel = unlockLevel, texture = Tex(name, c, 8) };
	}

	static AudioClip Clip(string name, float seconds)
	{
		// Mono at 44100 Hz: 0.2 s gives 8820 samples.
		return AudioClip.Create(name, (int)(44100 * seconds), 1, 44100, false);
	}

	static void Splash()
	{
		GameObject m = new GameObject("Managers");
		m.AddComponent<Singleton>();
		m.AddComponent<PlayerLevel>();
		m.AddComponent<LevelManager>().levels = levels;
		OutfitManager o = m.AddComponent<OutfitManager>();
		o.skins = new[] { Info("Pale", 1, new Color(1f, 0.85f, 0.7f)), Info("Tanned", 2, new Color(0.6f, 0.4f, 0.3f)) };
		o.shirts = new[] { Info("Red Shirt", 1, Color.red), Info("Blue Shirt", 2, Color.blue) };
		o.pants = new[] { Info("Jeans", 1, new Color(0.2f, 0.3f, 0.6f)), Info("Shorts", 3, Color.green) };
		o.props = props;
		m.AddComponent<StatisticsManager>();
		m.AddComponent<GameServices>().weaponPickupHighlightMaterial = highlight;
		m.AddComponent<AudioManager>().clips = new[] { Clip("Punch", 0.2f), Clip("Grunt", 0.5f), Clip("CharacterHit", 0.2f), Clip("WeaponHit", 0.3f) };
		SplashScreen s = Ui<SplashScreen>("Splash Screen", null);
		s.loadingText = Txt("Loading Text", s.transform, "LOADING");
	}

	static MenuRibbonGroup Group(string name, Transform parent, bool open)
	{
		MenuRibbonGroup g = Ui<MenuRibbonGroup>(name, parent);
		g.state = open ? MenuRibbon.RibbonState.Opened : MenuRibbon.RibbonState.Closed;
		return g;
	}

	static MenuRibbon Ribbon(string name, MenuRibbonGroup group, bool open = true)
	{
		MenuRibbon r = Ui<MenuRibbon>(name, group.transform);
		r.state = open ? MenuRibbon.RibbonState.Opened : MenuRibbon.RibbonState.Closed;
		return r;
	}

	static void Menu()
	{
		Object.Instantiate(levels[0]);
		Spawnpoint sp = Add<Spawnpoint>("Preview Spawnpoint", null, new Vector3(0, 0, -3));
		sp.spawnType = Spawnpoint.SpawnType.Preview;
		Character preview = (Character)Object.Instantiate(fighter, sp.transform.position, Quaternion.Euler(0, 180, 0));
		preview.isPeaceful = true;

		Transform canvas = Ui<RectTransform>("Canvas", null);
		MainMenu mm = Ui<MainMenu>("Main Menu", canvas);
		Transform mt = mm.transform;

		// Only the main group starts open. The closed groups hide their buttons from
		// Commands.Shown until opened.
		mm.mainMenu = Group("Main Group", mt, true);
		Transform r = Ribbon("Main Ribbon", mm.mainMenu).transform;
		PlayerProgressView pv = Ui<PlayerProgressView>("Player Progress", r, 0, 300);
		pv.levelLabel = Txt("Player Level", pv.transform, "");
		pv.progressBar = Img("Progress Bar", pv.transform, Color.green);
		QualitySettingsSetter q = Ui<QualitySettingsSetter>("Quality Settings", r, 400, 0);
		Btn("Low Quality", q.transform, () => q.SetQuality(0));
		Btn("Medium Quality", q.transform, () => q.SetQuality(3));
		Btn("High Quality", q.transform, () => q.SetQuality(5));
		Transform play = Ui<RectTransform>("Play Buttons", r, 100);
		// Two listeners run in order, so the mode is set before StartGame runs.
		Btn("Single Player", play, () => mm.SetGameMode(0), mm.StartGame);
		Btn("Coop", play, () => mm.SetGameMode(1), mm.StartGame);
		Btn("Versus", play, () => mm.SetGameMode(2), mm.StartGame);
		Btn("Sandbox", play, mm.StartSandbox);
		Btn("Options", play, () => mm.ShowMainMenuButtonGroup(1));
		// At x = -2000 these start off screen as Commands.Shown counts it. Index 1 in
		// mainMenuButtonGroups matches ShowMainMenuButtonGroup(1) from Options, and Back uses
		// index 0.
		Transform more = Ui<RectTransform>("Option Buttons", r, -2000);
		Btn("Levels", more, mm.ShowLevelSelection);
		Btn("Character", more, mm.ShowCharacterEditor);
		Btn("Quality", more, q.Toggle);
		Btn("Exit", more, mm.ShowExitConfirmation);
		Btn("Back", more, () => mm.ShowMainMenuButtonGroup(0));
		mm.mainMenuButtonGroups = new[] { play.gameObject, more.gameObject };

		mm.levelSelectionMenu = Group("Level Selection Group", mt, false);
		r = Ribbon("Level Ribbon", mm.levelSelectionMenu).transform;
		LevelSelection ls = r.gameObject.AddComponent<LevelSelection>();
		ls.selectOnClose = Btn("Choose Level", r, ls.ShowLevelList);
		ls.levelButtonText = Txt("Level Name", ls.selectOnClose.transform, "");
		UpdateLevelList ul = Ui<UpdateLevelList>("Level List", r, 0, -100);
		ul.entryPrefab = entry;
		ul.contentList = ul.transform;
		ls.levelList = ul.gameObject;
		Btn("OK", r, mm.ShowMain);

		mm.characterEditorMenu = Group("Character Editor Group", mt, false);
		r = Ribbon("Character Ribbon", mm.characterEditorMenu).transform;
		CharacterCustomizer cc = r.gameObject.AddComponent<CharacterCustomizer>();
		cc.entryPrefab = entry;
		cc.preview = preview.GetComponent<CharacterOutfit>();
		Btn("Player 1", r, () => cc.SelectPlayer(0));
		Btn("Player 2", r, () => cc.SelectPlayer(1));
		// The order of parts gives the list index: ShowList(i) pairs with lists[i].
		string[] parts = { "Hat", "Face", "Skin", "Shirt", "Pants" };
		cc.lists = new ScrollRect[parts.Length];
		for (int i = 0; i < parts.Length; i++)
		{
			// A copy per pass. Otherwise the lambda would capture the shared loop variable and see
			// 5 on every click.
			int type = i;
			Btn(parts[i], r, () => cc.ShowList(type));
			ScrollRect s = Ui<ScrollRect>(parts[i] + " List", r, 300, 0);
			s.content = Ui<RectTransform>(parts[i] + " Entries", s.transform);
			s.gameObject.AddComponent<ScrollToFollowSelection>().contentRoot = s.content.gameObject;
			cc.lists[i] = s;
		}
		Btn("Done", r, cc.HideAllLists, mm.HideCharacterEditor);

		mm.exitGameMenu = Group("Exit Group", mt, false);
		r = Ribbon("Exit Ribbon", mm.exitGameMenu).transform;
		Txt("Exit Question", r, "QUIT THE GAME?");
		Btn("Yes", r, mm.ExitGame);
		Btn("No", r, mm.ShowMain);

		// Added last under the canvas, so it draws over the menu.
		ls.blackFade = Img("Black Fade", canvas, Color.black);
	}

	static void Spawn(string name, Spawnpoint.SpawnType type, int index, Vector3 pos, float yaw)
	{
		Spawnpoint s = Add<Spawnpoint>(name, null, pos);
		s.transform.rotation = Quaternion.Euler(0, yaw, 0);
		s.spawnType = type;
		s.playerIndex = index;
	}

	/// <summary>ArenaGame, VersusGame and Sandbox; the GameManager brings the level.</summary>
	static void Match(GameManager gm, bool sandbox)
	{
		gm.characterPrefab = fighter;
		gm.indicatorMaterial = indicator;
		// Players at x = -2 and 2, z = -3, facing +z. AI at x = -3, 0, 3 and z = 3, 5, 3, turned
		// 180° to face them.
		for (int i = 0; i < 2; i++) Spawn("Player Spawnpoint " + i, Spawnpoint.SpawnType.Player, i, new Vector3(i * 4 - 2, 0, -3), 0);
		for (int i = 0; i < 3; i++) Spawn("AI Spawnpoint " + i, Spawnpoint.SpawnType.AI, 0, new Vector3(i * 3 - 3, 0, i == 1 ? 5 : 3), 180);
		gm.hud = BuildHud(gm);
		// ArenaGame and VersusGame stop here; Sandbox adds two weapons, a wind zone and a chicken.
		if (!sandbox) return;
		WeaponProp("Stick", null, new Vector3(-1, 0.1f, -2));
		WeaponProp("Pipe", null, new Vector3(1, 0.1f, -2));
		// In the corner opposite the level's push zone at x = 5.5.
		Zone("Wind Zone", null, new Vector3(-5.5f, 1f, -5.5f), Forcefield.ForceType.Force, 5f);
		GameObject c = Go("Chicken", null, new Vector3(5, 0.2f, 0));
		c.AddComponent<Rigidbody>();
		c.AddComponent<SphereCollider>().radius = 0.2f;
		c.AddComponent<AIBase>();
	}

	static Hud BuildHud(GameManager gm)
	{
		Hud hud = Ui<Hud>("Hud", null);
		Transform h = hud.transform;
		hud.gameManager = gm;
		hud.playerStatusIndicators = new PlayerStatusIndicator[2];
		for (int i = 0; i < 2; i++)
		{
			string p = "Player " + (i + 1);
			// Player 1's status sits at x = 0 and player 2's at 600; both start inactive.
			PlayerStatusIndicator s = Ui<PlayerStatusIndicator>(p + " Status", h, i * 600, 400);
			s.healthBar = Img(p + " Health Bar", s.transform, Color.red);
			s.staminaBar = Img(p + " Stamina Bar", s.transform, Color.yellow);
			s.scoreView = Txt(p + " Score", s.transform, "0");
			s.gameObject.SetActive(false);
			hud.playerStatusIndicators[i] = s;
		}
		hud.gameTimer = Txt("Timer", h, "");
		hud.fadeMask = Img("Fade Mask", h, Color.black);
		hud.entryFadeMask = Img("Entry Fade Mask", h, Color.black);
		Btn("Pause", h, hud.PauseGame);

		hud.pauseMenu = Group("Pause Menu", h, false);
		Transform r = Ribbon("Pause Ribbon", hud.pauseMenu).transform;
		hud.pauseMenuDefaultButton = Btn("Resume", r, hud.PauseGame);
		Btn("Restart", r, hud.Retry);
		Btn("Quit Match", r, hud.ExitToMenu);

		hud.gameOverMenu = Group("Game Over Menu", h, false);
		// Starts closed; the Results button opens it.
		MenuRibbon results = Ribbon("Results Ribbon", hud.gameOverMenu, false);
		r = results.transform;
		Transform g = hud.gameOverMenu.transform;
		hud.gameOverDefaultButton = Btn("Results", g, results.Show);
		Btn("Retry", g, hud.Retry);
		Btn("Menu", g, hud.ExitToMenu);
		hud.everyplayRibbon = Ui<RectTransform>("Replay Ribbon", g).gameObject;
		Btn("Share", hud.everyplayRibbon.transform, hud.ShareReplay);
		Btn("Watch", hud.everyplayRibbon.transform, hud.WatchReplay);
		// The replay buttons start hidden.
		hud.everyplayRibbon.SetActive(false);
		ResultViewer rv = Ui<ResultViewer>("Results", r);
		rv.ribbon = results;
		rv.labels = new[] { Txt("Result 1", rv.transform, ""), Txt("Result 2", rv.transform, "") };
		rv.levelUpUI = Ui<LevelUpUI>("Level Up", rv.transform);
		rv.levelUpUI.progressBar = Img("Level Progress Bar", rv.levelUpUI.transform, Color.green);
		rv.levelUpUI.levelText = Txt("Level Text", rv.levelUpUI.transform, "");
		rv.levelUpUI.gameObject.SetActive(false);

		// Control 0 is the lone player's, 1 and 2 are players 1 and 2 of two.
		hud.touchscreenInputs = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			string n = i == 0 ? "" : " " + i;
			TouchscreenInputHandler t = Ui<TouchscreenInputHandler>("Touch Controls" + n, h);
			// Gives player indices 0, 0, 1: the lone player and player 1 of two share index 0.
			t.playerIndex = i == 0 ? 0 : i - 1;
			// Joysticks at x = 150, 150 and 750, so player 2's sits furthest right.
			t.joystick = Ui<OnScreenJoystick>("Joystick" + n, t.transform, 150 + (i == 2 ? 600 : 0), 150);
			t.joystick.background = t.joystick.gameObject.AddComponent<Image>();
			t.joystick.foreground = Img("Joystick Knob" + n, t.joystick.transform, Color.white);
			Btn("Punch Left" + n, t.transform, t.PunchLeft);
			Btn("Punch Right" + n, t.transform, t.PunchRight);
			Btn("Jump" + n, t.transform, t.Jump);
			Btn("Block" + n, t.transform, t.Block);
			t.gameObject.SetActive(false);
			hud.touchscreenInputs[i] = t.gameObject;
		}
		return hud;
	}
}
