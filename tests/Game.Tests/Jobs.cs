/*
 * Integration tests that boot the game and drive it with the commands a player's input maps to:
 * click, key, axis, drag and wait. They then check the screen listing, scene objects, logged calls
 * and saved prefs. Matches are started with Match. Calm and WalkTo set up fights, and Get reads
 * private fields such as a fighter's attack target. Several tests reboot with Boot(false, prefs)
 * to show that a choice survives a restart.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static CharacterInput.InputType;

/// <summary>One test for each thing a player does, driven as a player drives the host.</summary>
public class Jobs : HostTest
{
	/// <summary>
	/// Reads the body renderer's shared material texture; the cast expects a Texture2D.
	/// </summary>
	static Texture2D Body(Component c)
	{
		return (Texture2D)c.GetComponent<CharacterOutfit>().bodyRenderer.sharedMaterial.mainTexture;
	}

	[Fact]
	public void SplashThenMenu()
	{
		Boot();
		Text t = Object.FindObjectsOfType<Text>().Single(x => x.name == "Loading Text");
		HashSet<string> seen = new HashSet<string>();
		// Twelve steps must show all three dot frames of the loading text and nothing else; the
		// distinct texts are ordered by length for comparison.
		for (int i = 0; i < 12; i++)
		{
			Engine.Step();
			seen.Add(t.text);
		}
		Assert.Equal(new[] { "LOADING.", "LOADING..", "LOADING..." }, seen.OrderBy(s => s.Length));
		Assert.True(Object.FindObjectOfType<MainMenu>());
		Do("wait 1");
		Assert.False(Object.FindObjectOfType<SplashScreen>());
		// The menu stays in the scene named Splash after the SplashScreen object is gone.
		Assert.StartsWith("scene Splash", Screen());
		PlayerLevel level = PlayerLevel.instance;
		Do("click Sandbox", "wait 0.5");
		// Entering Sandbox keeps the same PlayerLevel and creates no second one.
		Assert.Same(level, Object.FindObjectsOfType<PlayerLevel>().Single());
		Assert.True(Singleton.instance && LevelManager.instance && OutfitManager.instance && StatisticsManager.instance && GameServices.instance && AudioManager.instance);
	}

	[Fact]
	public void MenuNavigationAndQuit()
	{
		Boot();
		Do("wait 1.5", "click Options", "wait 1");
		// One second after Options, the option buttons have slid to x 100 and the play buttons off
		// past x -1900.
		Assert.Equal(100f, GameObject.Find("Option Buttons").transform.localPosition.x, 0);
		Assert.True(GameObject.Find("Play Buttons").transform.localPosition.x < -1900);
		Do("click Levels", "wait 0.2");
		Assert.Equal(new[] { "group Level Selection Group" }, Lines("group"));
		// Escape from the main group opens the exit group; No returns, and only Yes sets
		// Engine.hasQuit.
		Do("click OK", "key Escape");
		Assert.Equal(new[] { "group Exit Group" }, Lines("group"));
		Do("click No");
		Assert.Equal(new[] { "group Main Group" }, Lines("group"));
		Assert.False(Engine.hasQuit);
		Do("key Escape", "click Yes");
		Assert.True(Engine.hasQuit);
	}

	[Fact]
	public void ChoosingALevel()
	{
		Boot();
		Do("wait 1.5", "click Options", "wait 0.2", "click Levels", "click Choose Level", "wait 0.1");
		// At level 1 the second entry shows its lock text in place of a name.
		Assert.Equal(new[] { "button Entry(Clone) [Arena]", "button Entry(Clone) [UNLOCKS AT LEVEL 2]" }, Lines("button Entry"));
		Do("click UNLOCKS AT LEVEL 2", "wait 0.1");
		// Clicking the locked entry leaves the selection at 0, the Arena.
		Assert.Equal(0, LevelManager.instance.selectedLevel);
		// Ten knockouts' worth of XP unlock the second level, whose entry then reads Moon.
		PlayerLevel.instance.AddXP(0, 10);
		Do("wait 0.1", "click Moon", "wait 0.1");
		Assert.Contains("button Choose Level [LEVEL: Moon]", Screen());
		// The reboot reads the chosen level back from the saved prefs.
		Boot(false, prefs);
		Do("wait 1.5");
		Assert.Equal("LEVEL: Moon", Object.FindObjectOfType<LevelSelection>().levelButtonText.text);
	}

	[Fact]
	public void CharacterEditor()
	{
		Boot();
		Do("wait 1.5", "click Options", "wait 0.2", "click Character", "click Shirt", "wait 0.1");
		CharacterOutfit preview = Object.FindObjectOfType<CharacterCustomizer>().preview;
		Do("click UNLOCKS AT LEVEL 2", "wait 0.5");
		// Clicking a locked shirt leaves no shirt chosen, and the fourth list is expected scrolled
		// almost to its end.
		Assert.Equal(-1, preview.upperID);
		Assert.True(Object.FindObjectOfType<CharacterCustomizer>().lists[3].verticalNormalizedPosition < 0.05f);
		Do("click Red Shirt", "click Hat", "click Cap", "click Face", "click Glasses", "wait 0.1");
		// Pixel (200, 200) lies in the shirt's part of the body texture, so the red shirt turns it
		// red.
		Assert.Equal(Color.red, Body(preview).GetPixel(200, 200));
		Assert.Equal(new[] { "Cap(Clone)", "Glasses(Clone)" }, preview.GetComponent<Character>().head.GetComponentsInChildren<OutfitProp>().Select(p => p.name).OrderBy(n => n));
		// After switching to Player 2 and leaving, the preview shows that player's default outfit:
		// no shirt and no props.
		Do("click Player 2", "click Done", "click Back", "wait 0.2");
		Assert.Equal(-1, preview.upperID);
		Assert.Empty(preview.GetComponentsInChildren<OutfitProp>());
		Match("Coop");
		Do("wait 0.5");
		string[] humans = Lines("fighter").Where(l => l.Contains("Human")).ToArray();
		// Player 1 keeps every choice in the match; player 2 wears only the Pale skin.
		Assert.EndsWith("wearing Pale, Cap, Glasses, Red Shirt", humans[0]);
		Assert.EndsWith("wearing Pale", humans[1]);
	}

	[Fact]
	public void GraphicsQuality()
	{
		Boot();
		Do("wait 1.5", "click Low Quality");
		// Low Quality sets quality level 0 and hides its own button; Quality toggles it back.
		Assert.Equal(0, QualitySettings.GetQualityLevel());
		Do("click Options", "wait 0.2", "click Quality");
		Assert.Empty(Lines("button Low Quality"));
		Do("click Quality");
		Assert.Single(Lines("button Low Quality"));
		Boot(false, prefs);
		Do("wait 1.5");
		// After the reboot, the screen header shows the saved quality's name.
		Assert.StartsWith("scene Splash, time scale 1.00, quality " + QualitySettings.names[0] + "\n", Screen());
	}

	[Fact]
	public void PlayerLevelInMenu()
	{
		// Saved level 3 with 150 XP shows as half the progress bar.
		Boot(false, null, ("LANRATO_PLAYER_LEVEL", 3), ("LANRATO_PLAYER_XP", 150));
		Do("wait 1.5");
		Assert.Equal(new[] { "text Player Level: 3" }, Lines("text Player Level"));
		Assert.Equal(new[] { "bar Progress Bar 0.50" }, Lines("bar Progress Bar"));
	}

	[Fact]
	public void StartingAMatch()
	{
		// Level 2 unlocks the second level and the saved selection 1 picks it, so the match is on
		// Moon.
		Boot(false, null, ("LANRATO_PLAYER_LEVEL", 2), ("LANRATO_SELECTED_LEVEL", 1));
		Do("wait 1.5");
		Match("Coop");
		Assert.StartsWith("scene LoadingScreen", Screen());
		Assert.Single(Lines("text Loading Text"));
		Spawnpoint[] spawns = Object.FindObjectsOfType<Spawnpoint>();
		Character[] humans = Fighters(Human), cpus = Fighters(CPU);
		Assert.Equal(2, humans.Length);
		Assert.Equal(3, cpus.Length);
		foreach (Character c in humans.Concat(cpus))
		{
			// The hip's height cancels out, so the horizontal offset and the spawn's own height
			// together must stay under 0.2.
			Assert.Contains(spawns, s => (s.transform.position - c.hip.position + Vector3.up * c.hip.position.y).magnitude < 0.2f);
		}
		Do("wait 1");
		Assert.Empty(Lines("text Loading Text"));
		Assert.Equal("Moon", Level.Current.friendlyName);
		// Moon gravity is half of -9.81.
		Assert.Equal(-4.905f, Physics.gravity.y, 3);
		Assert.Empty(Object.FindObjectsOfType<Cube>());
		Mesh merged = Level.Current.GetComponent<MeshFilter>().sharedMesh;
		// No active Cube remains; five cubes of 24 vertices each form 120 merged vertices.
		Assert.Equal(5 * 24, merged.vertices.Length);
		Assert.All(merged.uv, uv => Assert.True(uv.y >= 0, "texture frames map inside the texture"));
	}

	[Fact]
	public void KeyboardFighter()
	{
		Boot();
		Do("wait 1.5");
		Match("Single Player");
		Character me = Fighters(Human)[0];
		Do("wait 0.3");
		// The keyboard fighter's attack target is the CPU whose head is nearest.
		Assert.Same(Fighters(CPU).OrderBy(c => (c.head.position - me.head.position).sqrMagnitude).First(), Get(me.GetComponent<KeyboardInput>(), "attackTarget"));
		Do("axis Player 1 Jump 1", "wait 0.2", "axis Player 1 Jump 0");
		Assert.True(me.hip.position.y > 1f);
		// A jump costs stamina down to 0.96; the punch below takes it to 0.86.
		Assert.Equal(0.96f, me.stats.clampedStamina, 3);
		Do("axis Player 1 Attack Right 1", "wait 0.05");
		Assert.True(me.fists[1].isPunching);
		Do("wait 0.2");
		Assert.Equal(0.86f, me.stats.clampedStamina, 3);
		// Keeping the attack axis held after the punch grabs, and releasing it lets go.
		Assert.True(me.fists[1].grab);
		Do("axis Player 1 Attack Right 0", "wait 0.05");
		Assert.False(me.fists[1].grab);
		Vector3 p = me.hip.position;
		Do("axis Player 1 Vertical -1", "axis Player 1 Horizontal 1", "wait 0.5");
		// Vertical -1 moves toward +z and Horizontal 1 toward -x, matching the negation in WalkTo.
		Assert.True(me.hip.position.z > p.z + 0.5f && me.hip.position.x < p.x - 0.5f);
		// The left axis ramps from 0.2 to 0.6 and must punch as it crosses its threshold.
		Do("axis Player 1 Vertical 0", "axis Player 1 Horizontal 0", "axis Player 1 Attack Left 0.2", "wait 0.05", "axis Player 1 Attack Left 0.6", "wait 0.05");
		Assert.True(me.fists[0].isPunching, "a left axis ramping past its threshold punches");
	}

	[Fact]
	public void TouchscreenFighter()
	{
		Boot(true);
		Do("wait 1.5");
		Match("Single Player");
		Do("wait 0.1");
		Assert.Equal(new[] { "button Block", "button Jump", "button Pause", "button Punch Left", "button Punch Right" }, Lines("button"));
		Character me = Fighters(Human)[0];
		Vector3 p = me.hip.position;
		// Dragging the joystick from (150, 150) to (100, 150) moves the fighter toward +x.
		Do("drag Joystick 150 150", "drag Joystick 100 150", "wait 0.5");
		Assert.True(me.hip.position.x > p.x + 0.5f);
		Do("release Joystick", "wait 0.5");
		p = me.hip.position;
		Do("wait 0.2");
		// After release and 0.5 s to settle, the fighter moves less than 0.05 in 0.2 s.
		Assert.True((me.hip.position - p).magnitude < 0.05f);
		Do("click Punch Left");
		Assert.True(me.fists[0].isPunching);
		Do("click Punch Right");
		Assert.True(me.fists[1].isPunching);
		Do("click Jump", "wait 0.1");
		Assert.True(me.hip.position.y > 1f);
		Do("click Block");
		Assert.True(me.stats.ValidateBlock());
	}

	[Fact]
	public void CpuFighter()
	{
		Boot();
		Do("wait 1.5");
		Match("Single Player");
		Character me = Fighters(Human)[0];
		AICharacter[] cpus = Object.FindObjectsOfType<AICharacter>();
		float near = float.MaxValue;
		bool punched = false, grabbed = false;
		// Runs until some CPU has both punched and grabbed, or 600 steps; `near` keeps the closest
		// head distance seen.
		for (int i = 0; i < 600 && !(punched && grabbed); i++)
		{
			Engine.Step();
			foreach (AICharacter a in cpus)
			{
				near = Mathf.Min(near, (a.character.head.position - me.head.position).magnitude);
				punched |= a.character.fists.Any(f => f.isPunching);
				grabbed |= a.character.fists.Any(f => f.hasGrab);
			}
		}
		Assert.True(near < 1.5f && punched && grabbed);
		Assert.True(me.stats.health < 1);
		// Arming the human with the arena's single weapon must make all three CPUs flee at some
		// point, and at least one must steer around an obstacle.
		me.PickupWeapon(1, Object.FindObjectsOfType<Weapon>().Single());
		HashSet<AICharacter> fled = new HashSet<AICharacter>();
		bool steered = false;
		for (int i = 0; i < 600; i++)
		{
			Engine.Step();
			fled.UnionWith(cpus.Where(a => a.stance == AICharacter.AIStance.Flee));
			steered |= cpus.Any(a => a.stance == AICharacter.AIStance.Flee && ((Vector3)Get(a, "obstacleAvoidDirection")).magnitude > 0.1f);
		}
		Assert.Equal(3, fled.Count);
		Assert.True(steered, "no fleeing CPU steered away from a wall");
	}

	[Fact]
	public void CombatRules()
	{
		Boot();
		Do("wait 1.5");
		Match("Single Player");
		Calm();
		Character me = Fighters(Human)[0];
		Do("wait 0.3");
		Character foe = (Character)Get(me.GetComponent<KeyboardInput>(), "attackTarget");
		float[] health = new float[4];
		// Alternates left and right punches, walking within 1.1 of the foe first, for at most four
		// tries.
		for (int i = 0; i < 4 && foe.stats.isAlive; i++)
		{
			WalkTo(me, foe.hip.position, 1.1f);
			string side = i % 2 == 0 ? "Left" : "Right";
			Do("axis Player 1 Attack " + side + " 1", "wait 0.3", "axis Player 1 Attack " + side + " 0", "wait 0.3");
			health[i] = foe.stats.health;
		}
		// Each of the first two punches lowers health, and the foe is out within four.
		Assert.True(health[0] < 1 && health[1] < health[0]);
		Assert.False(foe.stats.isAlive);
		Assert.Contains("text Player 1 Score: 1", Screen());
		// Stamina regains between punches, so it ends above 0.95.
		Assert.True(me.stats.clampedStamina > 0.95f);
		// After 3.1 s the knocked-out foe is destroyed and replaced, keeping three CPUs.
		Do("wait 3.1");
		Assert.False(foe);
		Assert.Equal(3, Fighters(CPU).Length);
	}

	[Fact]
	public void Weapons()
	{
		Boot();
		Do("wait 1.5", "click Sandbox", "wait 0.1");
		Calm();
		Character me = Fighters(Human)[0];
		Weapon stick = Object.FindObjectsOfType<Weapon>().Single(w => w.name == "Stick");
		// The highlight turns on only once the fighter is in reach.
		Assert.False(stick.highlightObject.activeSelf);
		WalkTo(me, stick.transform.position);
		Do("wait 0.1");
		Assert.True(stick.highlightObject.activeSelf);
		// Holding Attack Right picks the stick up into the right hand.
		Do("axis Player 1 Attack Right 1", "wait 0.2");
		Assert.Same(stick, me.rightHandWeapon);
		Assert.True(stick.isAttached);
		Assert.Contains("holding Stick", Screen());
		// A shortened lifetime destroys the stick within the 0.6 s wait and clears the hand.
		stick.lifeTime = 0.5f;
		Do("wait 0.6");
		Assert.False(stick);
		Assert.Null(me.rightHandWeapon);
		Weapon pipe = Object.FindObjectsOfType<Weapon>().Single(w => w.name == "Pipe");
		Do("axis Player 1 Attack Right 0");
		WalkTo(me, pipe.transform.position);
		Character cpu = Fighters(CPU)[0];
		// The CPU takes and then drops the pipe the human stands by.
		cpu.PickupWeapon(1, pipe);
		Do("wait 0.1");
		cpu.DetachWeapon(pipe);
		Do("wait 0.1");
		Assert.False(pipe.highlightObject.activeSelf, "a weapon taken out of reach is no longer hovered");
	}

	[Fact]
	public void ForceZones()
	{
		Boot();
		Do("wait 1.5", "click Sandbox", "wait 0.1");
		Calm();
		Character me = Fighters(Human)[0];
		foreach (string zone in new[] { "Wind Zone", "Push Zone" })
		{
			Vector3 c = GameObject.Find(zone).transform.position;
			// Stops one unit before the zone's centre on -z.
			WalkTo(me, c - Vector3.forward);
			Do("wait 0.3");
			float z = me.hip.position.z;
			Do("wait 1");
			// Within one second the zone must push the fighter more than 0.4 toward +z.
			Assert.True(me.hip.position.z > z + 0.4f, zone + " pushes");
			// Steps until 2.5 past the centre; beyond that the push must stop, moving less than
			// 0.02 in 0.5 s.
			for (int i = 0; i < 600 && me.hip.position.z < c.z + 2.5f; i++) Engine.Step();
			Do("wait 1");
			z = me.hip.position.z;
			Do("wait 0.5");
			Assert.True(Mathf.Abs(me.hip.position.z - z) < 0.02f, zone + " stops");
		}
	}

	[Fact]
	public void HudInAMatch()
	{
		Boot();
		Do("wait 1.5");
		GameManager gm = Match("Coop");
		Character[] h = Fighters(Human);
		// The first argument is the one credited, so player 2 scores 1.
		gm.OnKnockout(h[1], Fighters(CPU)[0]);
		h[1].stats.TakeDamage(0.6f);
		Do("wait 3");
		// After 3 s of a 90 s match the timer reads 1:27.
		Assert.Equal(new[] { "text Player 1 Score: 0", "text Player 2 Score: 1", "text Timer: 1:27" }, Lines("text"));
		// Each health bar shows that human's health with two decimals in invariant format.
		Assert.Equal(h.Select(c => c.stats.health.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)), Lines("bar Player").Where(l => l.Contains("Health")).Select(l => l.Split(' ').Last()));
		foreach (Character c in h)
		{
			GameObject marker = (GameObject)Get(c.hip.GetComponent<PlayerIndicator>(), "markerObject");
			Vector3 d = marker.transform.position - c.hip.position;
			Assert.True(new Vector2(d.x, d.z).magnitude < 0.3f);
			Mesh m = marker.GetComponent<MeshFilter>().sharedMesh;
			int[] t = m.triangles;
			for (int k = 0; k < t.Length; k += 3)
				Assert.True(Vector3.Cross(m.vertices[t[k + 1]] - m.vertices[t[k]], m.vertices[t[k + 2]] - m.vertices[t[k]]).y > 0, "the marker faces a camera above");
		}
		Do("key Escape", "wait 1");
		// Escape pauses the match: time scale 0, the pause menu shown and the bars hidden.
		Assert.StartsWith("scene LoadingScreen, time scale 0.00", Screen());
		Assert.Equal(new[] { "group Pause Menu" }, Lines("group"));
		Assert.Empty(Lines("bar"));
		Image mask = Object.FindObjectOfType<Hud>().fadeMask;
		Assert.True(mask.gameObject.activeInHierarchy && mask.color.a > 0.5f, "the pause dims the match");
		Do("key Escape");
		// A second Escape resumes, and four bars return.
		Assert.Equal(4, Lines("bar").Length);
		Do("click Pause", "click Quit Match");
		Assert.StartsWith("scene Menu, time scale 1.00", Screen());
		// A 0.5 s match; the game-over menu is still absent 4.2 s later.
		Match("Single Player", 0.5f);
		Do("wait 4.2");
		Assert.Empty(Lines("group"));
		Do("wait 0.2", "click Share", "click Watch");
		Assert.Equal(new[] { "group Game Over Menu" }, Lines("group"));
		// Share and Watch only log their Everyplay calls.
		Assert.True(Logged("[Everyplay] ShowSharingModal") && Logged("[Everyplay] PlayLastRecording"));
	}

	[Fact]
	public void ResultsAndLevelUp()
	{
		Boot(false, null, ("LANRATO_PLAYER_XP", 99));
		Do("wait 1.5");
		Match("Single Player", 0.5f);
		Do("axis Player 1 Attack Right 1", "wait 0.1", "axis Player 1 Attack Right 0", "wait 4.5");
		// 99 saved XP plus this match's gain reach level 2, saved before the results are shown.
		Assert.Equal(2, PlayerPrefs.GetInt("LANRATO_PLAYER_LEVEL", 0));
		Do("wait 5");
		// Results stay hidden until clicked, then show in timed steps: punches thrown, progress,
		// level up and punches landed.
		Assert.Empty(Lines("text Result"));
		Do("click Results", "wait 0.1");
		Assert.Equal(new[] { "text Result 1: PUNCHES THROWN: 1", "text Result 2:" }, Lines("text Result"));
		Do("wait 4.5");
		Assert.Single(Lines("text Level Text: PROGRESS TO LEVEL 2"));
		Do("wait 5");
		Assert.Equal(new[] { "text Result 1: LEVEL UP!" }, Lines("text Result"));
		Do("wait 4");
		Assert.Equal(new[] { "text Result 2: PUNCHES LANDED: 0" }, Lines("text Result"));
		Do("click Menu");
		Boot(false, prefs);
		Do("wait 1.5");
		// The new level survives the reboot.
		Assert.Single(Lines("text Player Level: 2"));
	}

	[Fact]
	public void RetryWithAds()
	{
		Boot(false, null, ("LANRATO_PLAYER_LEVEL", 2), ("LANRATO_SELECTED_LEVEL", 1));
		Do("wait 1.5");
		// Level 2 and the saved selection give a 0.1 s Coop match on Moon.
		Match("Coop", 0.1f);
		List<int> ads = new List<int>();
		for (int i = 0; i < 4; i++)
		{
			Do("wait 4.5", "click Retry");
			// Retry always passes through the Advertising scene before the match reloads.
			Assert.StartsWith("scene Advertising", Screen());
			Match(null, 0.1f);
			Assert.Equal("Moon", Level.Current.friendlyName);
			Assert.Equal(2, Fighters(Human).Length);
			ads.Add(UnityEngine.Advertisements.Advertisement.shownCount);
		}
		// Boot zeroes Hud.adPlayCount, so an ad shows on the first and fourth retries here.
		Assert.Equal(new[] { 1, 1, 1, 2 }, ads);
	}

	[Fact]
	public void CoopArena()
	{
		Boot();
		Do("wait 1.5");
		GameManager gm = Match("Coop");
		Character[] h = Fighters(Human), cpu = Fighters(CPU);
		Assert.Equal(2, h.Length);
		Assert.Equal(3, cpu.Length);
		gm.OnKnockout(h[0], cpu[0]);
		gm.OnKnockout(h[1], cpu[1]);
		h[0].stats.TakeDamage(10);
		// One human down does not end Coop; the match ends only when both are down.
		Do("wait 4.5");
		Assert.Empty(Lines("group"));
		h[1].stats.TakeDamage(10);
		Do("wait 4.5");
		Assert.Equal(new[] { "group Game Over Menu" }, Lines("group"));
		// The metadata records both knockouts credited above.
		Assert.True(Logged("[Everyplay] SetMetadata Game mode=Coop, Knocked out=2"));
	}

	[Fact]
	public void VersusMatch()
	{
		Boot();
		Do("wait 1.5");
		Match("Versus");
		Character[] h = Fighters(Human);
		Assert.Equal(2, h.Length);
		Assert.Empty(Fighters(CPU));
		Do("wait 0.3");
		// In Versus each human targets the other.
		Assert.Same(h[1], Get(h[0].GetComponent<KeyboardInput>(), "attackTarget"));
		Assert.Same(h[0], Get(h[1].GetComponent<KeyboardInput>(), "attackTarget"));
		for (int round = 0; round < 2; round++)
		{
			// Round 0 knocks out player 2 and round 1 player 1, so each wins once.
			Fighters(Human)[1 - round].stats.TakeDamage(10);
			Do("wait 4.5");
			Assert.Equal(new[] { "group Game Over Menu" }, Lines("group"));
			Match("Retry");
		}
		Do("wait 0.1");
		// Wins carry across Retry; after Menu and a new Versus they are back to 0.
		Assert.Equal(new[] { "text Player 1 Score: 1", "text Player 2 Score: 1" }, Lines("text Player"));
		Fighters(Human)[1].stats.TakeDamage(10);
		Do("wait 4.5", "click Menu", "wait 0.5");
		Match("Versus");
		Do("wait 0.1");
		Assert.Equal(new[] { "text Player 1 Score: 0", "text Player 2 Score: 0" }, Lines("text Player"));
	}

	[Fact]
	public void SandboxMatch()
	{
		Boot();
		Do("wait 1.5");
		Match("Sandbox");
		Assert.StartsWith("scene Sandbox", Screen());
		Assert.Equal(new[] { "Bat", "Pipe", "Stick" }, Object.FindObjectsOfType<Weapon>().Select(w => w.name).OrderBy(n => n));
		Assert.Equal(new[] { "Push Zone", "Wind Zone" }, Object.FindObjectsOfType<Forcefield>().Select(w => w.name).OrderBy(n => n));
		// Exactly one AIBase is present.
		Assert.Single(Object.FindObjectsOfType<AIBase>());
		Assert.Single(Fighters(Human));
		Assert.Equal(3, Fighters(CPU).Length);
		Do("wait 3");
		// After 3 s the timer reads 1:27.
		Assert.Equal(new[] { "text Timer: 1:27" }, Lines("text Timer"));
	}

	[Fact]
	public void SpawnpointGizmoColour()
	{
		Boot();
		Spawnpoint s = new GameObject("Spawn").AddComponent<Spawnpoint>();
		// Each spawn type's gizmo colour is checked by sending OnDrawGizmos as a message.
		foreach ((Spawnpoint.SpawnType type, Color c) in new[] { (Spawnpoint.SpawnType.Player, Color.green), (Spawnpoint.SpawnType.AI, Color.red), (Spawnpoint.SpawnType.Preview, Color.magenta) })
		{
			s.spawnType = type;
			s.SendMessage("OnDrawGizmos");
			Assert.Equal(c, Gizmos.color);
		}
	}
}
