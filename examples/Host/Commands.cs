using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>The host's typed commands, one a line, and the screen printout.</summary>
public static class Commands
{
	static readonly HashSet<string> pointersDown = new HashSet<string>();
	static readonly CultureInfo inv = CultureInfo.InvariantCulture;

	/// <summary>Runs one command line; false on quit.</summary>
	public static bool Execute(string line, TextWriter output)
	{
		// Everything from '#' on is a comment, so '#' can never be part of an object name or
		// label.
		int hash = line.IndexOf('#');
		if (hash >= 0) line = line.Substring(0, hash);
		// A null separator splits on any whitespace, and empty entries are dropped. Runs of spaces
		// collapse, and names are rejoined below with single spaces.
		string[] w = line.Split((char[])null, System.StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return true;
		string rest = string.Join(" ", w.Skip(1));
		float x = 0, y = 0;
		KeyCode key;
		switch (w[0])
		{
			case "quit":
				return false;
			case "screen":
				Screen(output);
				return true;
			case "wait":
				if (w.Length != 2 || !Num(w[1], out x)) break;
				Engine.Run(x);
				return true;
			case "axis":
				// The axis name may hold spaces and the value is the last word: "axis Mouse X 0.5"
				// sets "Mouse X" to 0.5.
				if (w.Length < 3 || !Num(w[w.Length - 1], out x)) break;
				Input.SetAxis(string.Join(" ", w.Skip(1).Take(w.Length - 2)), x);
				return true;
			case "key":
				// Case is ignored, and Enum.TryParse also accepts a number for the key.
				if (w.Length != 2 || !System.Enum.TryParse(w[1], true, out key)) break;
				Input.PressKey(key);
				Engine.Step();
				return true;
			case "click":
				if (w.Length < 2) break;
				Button b = FindButton(rest);
				if (!b)
				{
					output.WriteLine("no button " + rest + " shown");
					return true;
				}
				// Selecting first makes the button the EventSystem's current selection, which
				// Screen prints as "selected".
				b.Select();
				b.onClick.Invoke();
				Engine.Step();
				return true;
			case "drag":
			case "release":
				bool drag = w[0] == "drag";
				// drag needs a name plus x and y, so at least four words; release needs only a
				// name. A short or non-numeric line falls through to "bad arguments".
				if (w.Length < (drag ? 4 : 2) || drag && !(Num(w[w.Length - 2], out x) && Num(w[w.Length - 1], out y))) break;
				string name = drag ? string.Join(" ", w.Skip(1).Take(w.Length - 3)) : rest;
				GameObject g = GameObject.Find(name);
				if (!g)
				{
					output.WriteLine("no active object " + name);
					return true;
				}
				PointerEventData data = new PointerEventData(EventSystem.current);
				if (drag) data.position = new Vector2(x, y);
				// The first drag on a name sends pointer-down and later ones send drag. Release
				// forgets the name, so the next drag starts with pointer-down again. Release
				// carries no position.
				if (!drag)
				{
					pointersDown.Remove(name);
					foreach (IPointerUpHandler h in g.GetComponents<IPointerUpHandler>()) h.OnPointerUp(data);
				}
				else if (pointersDown.Add(name))
				{
					foreach (IPointerDownHandler h in g.GetComponents<IPointerDownHandler>()) h.OnPointerDown(data);
				}
				else
				{
					foreach (IDragHandler h in g.GetComponents<IDragHandler>()) h.OnDrag(data);
				}
				return true;
			default:
				output.WriteLine("unknown command: " + w[0]);
				return true;
		}
		// By here line has already lost any '#' comment.
		output.WriteLine("bad arguments: " + line.Trim());
		return true;
	}

	static bool Num(string s, out float value)
	{
		// Invariant culture, so "0.5" parses the same whatever the machine's locale.
		return float.TryParse(s, NumberStyles.Float, inv, out value);
	}

	/// <summary>The shown Button of that name, else one whose label reads it (list entries share a name).</summary>
	static Button FindButton(string name)
	{
		Button[] all = Object.FindObjectsOfType<Button>().Where(b => Shown(b)).ToArray();
		// An exact object name wins over a label. Among several matches, the first one found is
		// used.
		return all.FirstOrDefault(b => b.name == name) ?? all.FirstOrDefault(b => Label(b) == name);
	}

	static string Label(Button b)
	{
		Text t = b.GetComponentInChildren<Text>();
		return t ? t.text : null;
	}

	/// <summary>Not inside a closed ribbon group or ribbon, nor slid off screen.</summary>
	static bool Shown(Component c)
	{
		for (Transform t = c.transform; t; t = t.parent)
		{
			// Any transform in the chain with |x| of 1000 or more counts as slid away, as with the
			// option buttons placed at x = -2000.
			if (Mathf.Abs(t.localPosition.x) >= 1000) return false;
			MenuRibbonGroup g = t.GetComponent<MenuRibbonGroup>();
			MenuRibbon r = t.GetComponent<MenuRibbon>();
			if (g && g.state == MenuRibbon.RibbonState.Closed || r && r.state == MenuRibbon.RibbonState.Closed) return false;
		}
		return true;
	}

	static IEnumerable<T> Visible<T>() where T : Component
	{
		// Ordinal sort keeps the printout the same whatever the culture.
		return Object.FindObjectsOfType<T>().Where(c => Shown(c)).OrderBy(c => c.name, System.StringComparer.Ordinal);
	}

	static string F(float f)
	{
		return f.ToString("0.00", inv);
	}

	static string V(Vector3 v)
	{
		return "(" + v.x.ToString("0.0", inv) + ", " + v.y.ToString("0.0", inv) + ", " + v.z.ToString("0.0", inv) + ")";
	}

	/// <summary>
	/// What a player would see, one item a line sorted by name: scene, time scale, quality, the
	/// selection, buttons (with their label), texts, bars, open ribbon groups and ribbons (items
	/// inside closed ones are hidden), fighters and loose weapons.
	/// </summary>
	public static void Screen(TextWriter o)
	{
		int s = Application.loadedLevel;
		// Falls back to the build index when there is no scene name.
		o.WriteLine("scene " + (Application.loadedLevelName ?? s.ToString()) + ", time scale " + F(Time.timeScale)
			+ ", quality " + QualitySettings.names[QualitySettings.GetQualityLevel()]);
		if (Level.Current) o.WriteLine("level " + Level.Current.friendlyName);
		GameObject sel = EventSystem.current.currentSelectedGameObject;
		if (sel) o.WriteLine("selected " + sel.name);
		foreach (Button b in Visible<Button>())
		{
			string label = Label(b);
			o.WriteLine("button " + b.name + (label != null ? " [" + label + "]" : ""));
		}
		foreach (Text t in Visible<Text>())
		{
			// Texts inside a button are printed as that button's label instead.
			if (!t.GetComponentInParent<Button>()) o.WriteLine("text " + t.name + ": " + t.text);
		}
		foreach (Image i in Visible<Image>())
		{
			// Only Images whose name ends in "Bar" count as bars.
			if (i.name.EndsWith("Bar")) o.WriteLine("bar " + i.name + " " + F(i.fillAmount));
		}
		foreach (MenuRibbonGroup g in Visible<MenuRibbonGroup>()) o.WriteLine("group " + g.name);
		foreach (MenuRibbon r in Visible<MenuRibbon>()) o.WriteLine("ribbon " + r.name);
		// Fighters are listed even when Shown would hide them.
		foreach (Character c in Object.FindObjectsOfType<Character>().OrderBy(c => Order(c)))
		{
			CharacterInput input = c.GetComponent<CharacterInput>();
			string held = string.Join(", ", new[] { c.leftHandWeapon, c.rightHandWeapon }.Where(h => h).Select(h => h.name));
			o.WriteLine("fighter " + c.name + " input " + (input ? input.inputType.ToString() : "none") + " player " + c.stats.playerIndex
				+ " health " + F(c.stats.health) + " stamina " + F(c.stats.clampedStamina) + (c.stats.isAlive ? " alive" : " down")
				+ (c.isBalanced ? " balanced" : " unbalanced") + (c.targetMarker && c.targetMarker.enabled ? " targeted" : "") + " hip " + V(c.hip.position) + (held != "" ? " holding " + held : "") + Outfit(c));
		}
		foreach (Weapon w in Visible<Weapon>())
		{
			// Held weapons appear in their fighter's line instead.
			if (!w.isAttached) o.WriteLine("weapon " + w.name + " " + V(w.transform.position));
		}
	}

	static string Outfit(Character c)
	{
		CharacterOutfit o = c.GetComponent<CharacterOutfit>();
		OutfitManager m = OutfitManager.instance;
		if (!o || !m) return "";
		// A skin is always listed; the other parts use -1 for none.
		List<string> worn = new List<string> { m.skins[o.skinID].friendlyName };
		if (o.headPieceID > -1) worn.Add(m.GetHat(o.headPieceID).friendlyName);
		if (o.facePropID > -1) worn.Add(m.GetFace(o.facePropID).friendlyName);
		if (o.upperID > -1) worn.Add(m.GetShirt(o.upperID).friendlyName);
		if (o.lowerID > -1) worn.Add(m.GetPants(o.lowerID).friendlyName);
		return " wearing " + string.Join(", ", worn);
	}

	/// <summary>Humans by player index, then CPUs, then fighters with no input.</summary>
	static int Order(Character c)
	{
		CharacterInput input = c.GetComponent<CharacterInput>();
		// Humans sort by player index, CPUs at 10 and no input at 20. This order holds only while
		// player indices stay under 10.
		return !input ? 20 : input.inputType == CharacterInput.InputType.Human ? c.stats.playerIndex : 10;
	}
}
