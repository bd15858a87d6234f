/*
 * Base for the xUnit tests that drive the game through a scripted host. Boot clears static game
 * state and sends console output into `log`. It then points prefs at a fresh temp file, writes any
 * preset ints, registers the scenes and starts the engine. Tests issue text commands with Do, read
 * the host's screen listing through Screen and Lines, and step the engine directly. Dispose
 * restores the console, deletes the prefs file and fails any test whose log holds "Error:".
 * Parallel runs are turned off for the assembly, so these static resets never overlap.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Boots the host's game afresh per test; fails a test whose run logged a script error.</summary>
public abstract class HostTest : System.IDisposable
{
	/// <summary>
	/// Collects everything the game writes to the console from Boot on; Logged and Dispose read it.
	/// </summary>
	protected StringWriter log = new StringWriter();
	/// <summary>
	/// Prefs file of the current boot; passing it back as Boot(false, prefs) restarts the game on
	/// the same saved data.
	/// </summary>
	protected string prefs;
	/// <summary>
	/// Console writer captured at construction and put back in Dispose.
	/// </summary>
	TextWriter console = System.Console.Out;

	protected void Boot(bool touch = false, string file = null, params (string key, int value)[] set)
	{
		// Static values that would otherwise carry over from an earlier test are zeroed before the
		// engine is reset.
		Set(typeof(Hud), "adPlayCount", 0);
		Set(typeof(VersusGame), "wins", new int[2]);
		((System.Collections.IList)Get(typeof(AIBase), "instances")).Clear();
		GameManager.gameMode = 0;
		CharacterInput.Reset();
		System.Console.SetOut(log);
		Engine.Reset();
		// Without a file, a new GUID-named file in the temp folder gives each test empty prefs.
		Engine.prefsFile = prefs = file ?? Path.Combine(Path.GetTempPath(), System.Guid.NewGuid() + ".prefs");
		// Presets are written after the prefs file is chosen and before Start, so the game reads
		// them when it starts.
		foreach ((string key, int value) in set) PlayerPrefs.SetInt(key, value);
		Input.touchSupported = touch;
		Scenes.Register();
		Engine.Start();
	}

	public void Dispose()
	{
		System.Console.SetOut(console);
		File.Delete(prefs);
		// A logged "Error:" fails the test even when every assert passed.
		Assert.DoesNotContain("Error:", log.ToString());
	}

	/// <summary>
	/// Runs every line into one writer and fails if any output line starts with "no ", "unknown" or
	/// "bad", which is how a rejected command shows; returns the whole output.
	/// </summary>
	protected string Do(params string[] lines)
	{
		StringWriter w = new StringWriter();
		foreach (string l in lines) Commands.Execute(l, w);
		Assert.DoesNotMatch("(^|\n)(no |unknown|bad)", w.ToString());
		return w.ToString();
	}

	protected bool Logged(string line)
	{
		return log.ToString().Split('\n').Any(l => l.TrimEnd() == line);
	}

	protected string[] Lines(string prefix)
	{
		return Screen().Split('\n').Select(l => l.TrimEnd()).Where(l => l.StartsWith(prefix)).ToArray();
	}

	protected string Screen()
	{
		return Do("screen");
	}

	/// <summary>Clicks the mode's button and steps until the match's GameManager is awake; shortens it before its Start.</summary>
	protected GameManager Match(string button, float time = 90f)
	{
		if (button != null) Do("click " + button);
		// Steps at most ten times, waiting for the match's GameManager to appear.
		for (int i = 0; i < 10 && !GameManager.instance; i++) Engine.Step();
		// Set before the next Step, so the match's Start already sees the shortened time.
		GameManager.instance.matchTime = time;
		Engine.Step();
		return GameManager.instance;
	}

	/// <summary>Steers player 1 with its axes until its hip is within r of p (flat), then lets go.</summary>
	protected void WalkTo(Character me, Vector3 p, float r = 0.2f)
	{
		// At most 600 steps. The axes are negated: a target at +x gives Horizontal -1.
		for (int i = 0; i < 600; i++)
		{
			Vector3 d = p - me.hip.position;
			d.y = 0;
			if (d.magnitude < r) break;
			d.Normalize();
			Input.SetAxis("Player 1 Horizontal", -d.x);
			Input.SetAxis("Player 1 Vertical", -d.z);
			Engine.Step();
		}
		// Released through commands, so Do also checks that the reset was accepted.
		Do("axis Player 1 Horizontal 0", "axis Player 1 Vertical 0");
	}

	/// <summary>Stops the CPU fighters' minds, so they stand as sparring dummies.</summary>
	protected static void Calm()
	{
		foreach (AICharacter a in Object.FindObjectsOfType<AICharacter>())
		{
			a.StopAllCoroutines();
			a.enabled = false;
			a.character.preferredVelocity = Vector3.zero;
		}
	}

	protected static Character[] Fighters(CharacterInput.InputType type)
	{
		// Ordered by playerIndex, so index 0 is the lowest-numbered player of that type.
		return Object.FindObjectsOfType<Character>().Where(c => c.GetComponent<CharacterInput>() && c.GetComponent<CharacterInput>().inputType == type).OrderBy(c => c.stats.playerIndex).ToArray();
	}

	protected static object Get(object o, string name)
	{
		// A Type argument means a static field, read with a null target.
		return Field(o, name).GetValue(o is System.Type ? null : o);
	}

	protected static void Set(object o, string name, object value)
	{
		Field(o, name).SetValue(o is System.Type ? null : o, value);
	}

	static FieldInfo Field(object o, string name)
	{
		FieldInfo f = null;
		// DeclaredOnly limits each lookup to one type, so the loop walks up the base types; it
		// yields null when no type declares the name.
		for (System.Type t = o as System.Type ?? o.GetType(); f == null && t != null; t = t.BaseType)
			f = t.GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly);
		return f;
	}
}
