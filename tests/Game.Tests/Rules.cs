using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static CharacterInput.InputType;
using static MenuRibbon.RibbonState;

/// <summary>The rules that play rests on, from the menu (2.5 s in, past the start's health-regain window).</summary>
public class Rules : HostTest
{
	public Rules()
	{
		Boot();
		Do("wait 2.5");
	}

	static Character F(float x, CharacterInput.InputType? type = Human)
	{
		Character c = (Character)Object.Instantiate(Prefabs.fighter, new Vector3(x, 0, 5), Quaternion.identity);
		if (type != null) c.gameObject.AddComponent<CharacterInput>().inputType = type.Value;
		return c;
	}

	/// <summary>The physics message of part by touching at.</summary>
	static void Hit(Component by, Component at)
	{
		by.SendMessage("OnCollisionEnter", new Collision { collider = at.GetComponent<Collider>(), contacts = new[] { new ContactPoint { point = at.transform.position } } });
	}

	static Texture2D Solid(int size, Color c)
	{
		Texture2D t = new Texture2D(size, size);
		t.SetPixels(Enumerable.Repeat(c, size * size).ToArray());
		return t;
	}

	static void Near(Color expected, Color actual)
	{
		Assert.Equal(expected.ToString(), actual.ToString());
	}

	/// <summary>Stamina spent only when there is enough, regain after its cooldown, worse damage at low stamina, the block window, one knockout report.</summary>
	[Fact]
	public void Stats_StaminaBlockDamageKnockout()
	{
		CharacterStats s = F(0).stats;
		Engine.Step();
		Assert.False(s.HasStamina(5.5f));
		Assert.True(s.HasStamina(4.75f));
		Assert.Equal(0.05f, s.clampedStamina, 4);
		s.TakeDamage(0.3f);
		Assert.Equal(0.85f, s.health, 4);
		Engine.Run(0.45f);
		Assert.Equal(0.05f, s.clampedStamina, 4);
		Engine.Run(0.15f);
		Assert.True(s.clampedStamina > 0.06f);
		s.RefillStamina();
		s.TakeDamage(0.3f);
		Assert.Equal(0.75f, s.health, 4);
		Assert.True(s.CanBlock());
		Assert.False(s.CanBlock());
		Assert.True(s.ValidateBlock());
		Engine.Run(0.55f);
		Assert.False(s.ValidateBlock());
		Assert.True(s.CanBlock());
		Assert.True(s.TakeDamage(5));
		Assert.False(s.TakeDamage(5));
		Assert.Equal(0f, s.health);
	}

	/// <summary>Combos and health regain (after a landed punch) only for humans.</summary>
	[Fact]
	public void Stats_ComboAndRegainForHumansOnly()
	{
		Character[] c = { F(-3), F(0), F(3, CPU) };
		Engine.Step();
		foreach (Character x in c)
		{
			x.stats.TakeDamage(0.3f);
			x.stats.OnHitDelivered();
		}
		c[0].stats.OnPunchLanded();
		c[2].stats.OnPunchLanded();
		Assert.Equal(new[] { 1.1f, 1.1f, 1f }, c.Select(x => x.stats.Combo));
		Engine.Run(1.5f);
		Assert.Equal(new[] { 1f, 0.9f, 0.9f }, c.Select(x => System.MathF.Round(x.stats.health, 2)));
		Assert.Equal(1f, c[0].stats.Combo);
	}

	/// <summary>Only the harder part hits, once per hit cooldown; a weapon deals damage only when held.</summary>
	[Fact]
	public void Part_HarderPartCooldownAndHeldWeapon()
	{
		Character a = F(-1.5f), b = F(1.5f);
		Weapon w = new GameObject("Club", typeof(Rigidbody), typeof(BoxCollider)).AddComponent<Weapon>();
		w.forcePoint = w.transform;
		Engine.Step();
		Hit(a.head, b.fists[0]);
		Hit(a.fists[0], b.fists[0]);
		Assert.Equal(1f, a.stats.health);
		Assert.Equal(1f, b.stats.health);
		Hit(a.fists[1], b.head);
		float h = b.stats.health;
		Assert.True(h < 1);
		Engine.Run(0.1f);
		Hit(a.fists[1], b.head);
		Assert.Equal(h, b.stats.health);
		Engine.Run(0.55f);
		Hit(a.fists[1], b.head);
		Assert.True(b.stats.health < h);
		h = b.stats.health;
		Rigidbody body = w.GetComponent<Rigidbody>();
		body.velocity = Vector3.right * 10;
		Hit(b.hip, w);
		Assert.Equal(h, b.stats.health);
		a.PickupWeapon(1, w);
		Engine.Run(0.55f);
		body.velocity = Vector3.right * 10;
		Hit(b.hip, w);
		Assert.True(b.stats.health < h);
	}

	/// <summary>A grabbing fist joins the part it hits, holds it at a stamina cost and lets go when stamina runs out.</summary>
	[Fact]
	public void Part_GrabHoldsUntilStaminaRunsOut()
	{
		Character a = F(-0.8f, null), b = F(0.8f, null);
		Engine.Step();
		a.fists[1].grab = true;
		Hit(a.fists[1], b.head);
		Assert.Same(b.head.GetComponent<Rigidbody>(), a.fists[1].GetComponent<FixedJoint>().connectedBody);
		Engine.Run(0.5f);
		Assert.True(a.fists[1].hasGrab);
		Assert.True(a.stats.clampedStamina < 1);
		a.stats.HasStamina(a.stats.clampedStamina * 5 - 0.01f);
		Engine.Run(0.2f);
		Assert.False(a.fists[1].hasGrab);
	}

	/// <summary>Several levels at once with the rest carried over, a plain gain, nothing earned.</summary>
	[Theory]
	[InlineData(1, 49, 0, 30, 3, 51 / 300f, 3, true)]
	[InlineData(1, 0, 5, 0, 1, 0.06f, 1, false)]
	[InlineData(0, 0, 0, 0, 1, 0f, 1, false)]
	public void Level_AddXP(int perGame, int before, int punches, int knockouts, int level, float progress, int steps, bool up)
	{
		PlayerLevel p = PlayerLevel.instance;
		p.xpForGamePlayed = perGame;
		if (before > 0) p.AddXP(before, 0);
		Assert.Equal(up, p.AddXP(punches, knockouts));
		Assert.Equal(level, p.playerLevel);
		Assert.Equal(progress, p.currentLevelProgress, 4);
		Assert.Equal(steps, p.levelingInfo.Count);
		PlayerLevel.LevelingInfo last = p.levelingInfo.Last();
		Assert.Equal(level + 1, last.nextLevel);
		Assert.Equal(progress, last.rightProgress, 4);
		Assert.Equal(level, PlayerPrefs.GetInt("LANRATO_PLAYER_LEVEL", 0));
	}

	/// <summary>A new hat replaces the old one on the head.</summary>
	[Fact]
	public void Outfit_HatReplaced()
	{
		CharacterOutfit o = F(0, null).GetComponent<CharacterOutfit>();
		o.SetHeadPiece(0);
		o.SetHeadPiece(1);
		Assert.Equal("Top Hat(Clone)", o.GetComponentsInChildren<OutfitProp>().Single().name);
	}

	/// <summary>Overlay replaces, black keeps the skin, dark gray darkens; shirt top right from its own origin, pants bottom left.</summary>
	[Fact]
	public void Outfit_Blending()
	{
		CharacterOutfit o = F(0, null).GetComponent<CharacterOutfit>();
		OutfitManager m = OutfitManager.instance;
		Color skin = new Color(0.8f, 0.6f, 0.4f);
		m.skins[0].texture = Solid(256, skin);
		m.shirts[0].texture = Solid(128, Color.black);
		m.shirts[0].texture.SetPixel(72, 72, Color.blue);
		m.shirts[0].texture.SetPixel(10, 10, new Color(0.03f, 0.03f, 0.03f));
		m.pants[0].texture = Solid(128, Color.green);
		o.skinID = o.upperID = o.lowerID = 0;
		o.UpdateTexture();
		Texture2D t = (Texture2D)o.bodyRenderer.sharedMaterial.mainTexture;
		Near(Color.blue, t.GetPixel(200, 200));
		Near(skin, t.GetPixel(201, 200));
		Near(skin * 0.901f, t.GetPixel(138, 138));
		Near(Color.green, t.GetPixel(10, 10));
		Near(skin, t.GetPixel(10, 200));
		Near(skin, t.GetPixel(200, 10));
	}

	/// <summary>Each merged mesh's indices are offset by the vertices merged before it; an ignored mesh is skipped and stays active.</summary>
	[Fact]
	public void Combiner_OffsetsAndSkips()
	{
		Level l = Object.Instantiate(Prefabs.levels[0]);
		Cube[] cubes = l.GetComponentsInChildren<Cube>();
		cubes[0].ignoreInCombine = true;
		Engine.Step();
		Mesh merged = l.GetComponent<MeshFilter>().sharedMesh, own = cubes[1].GetComponent<MeshFilter>().sharedMesh;
		Assert.Equal(4 * 24, merged.vertices.Length);
		Assert.Equal(Enumerable.Range(0, 4).SelectMany(k => own.triangles.Select(i => i + 24 * k)), merged.triangles);
		Assert.True((merged.vertices[24] - cubes[2].transform.TransformPoint(own.vertices[0])).magnitude < 0.001f);
		Assert.Equal(new[] { true, false, false, false, false }, cubes.Select(c => c.gameObject.activeSelf));
	}

	/// <summary>Showing a ribbon closes its siblings and slides each to its place; a ribbon not in the group closes them all.</summary>
	[Fact]
	public void RibbonGroup_OneOpen()
	{
		MenuRibbonGroup g = new GameObject("G", typeof(RectTransform)).AddComponent<MenuRibbonGroup>();
		MenuRibbon[] r = new MenuRibbon[3];
		for (int i = 0; i < 3; i++)
		{
			r[i] = new GameObject("R", typeof(RectTransform)).AddComponent<MenuRibbon>();
			r[i].transform.SetParent(g.transform);
		}
		Engine.Step();
		r[1].Show();
		Assert.Equal(new[] { Closed, Opened, Closed }, r.Select(x => x.state));
		Engine.Run(0.5f);
		Assert.Equal(new[] { -80f, 0f, -80f }, r.Select(x => System.MathF.Round(x.transform.localPosition.x)));
		g.ShowRibbon(new GameObject("S", typeof(RectTransform)).AddComponent<MenuRibbon>());
		Assert.All(r, x => Assert.Equal(Closed, x.state));
	}

	/// <summary>The level list's buttons link down and up in a ring, the first selected.</summary>
	[Fact]
	public void LevelList_Ring()
	{
		LevelSelection ls = Object.FindObjectOfType<LevelSelection>();
		Object.Instantiate(Prefabs.entry).transform.SetParent(ls.levelList.transform);
		ls.ShowLevelList();
		Button[] b = ls.levelList.GetComponentsInChildren<Button>();
		Assert.Equal(3, b.Length);
		for (int i = 0; i < 3; i++)
		{
			Assert.Same(b[(i + 1) % 3], b[i].navigation.selectOnDown);
			Assert.Same(b[(i + 2) % 3], b[i].navigation.selectOnUp);
		}
		Assert.Same(b[0].gameObject, EventSystem.current.currentSelectedGameObject);
	}

	/// <summary>The match ends once: Single when its player is down, Coop when both are, Versus when one stands, any at time out.</summary>
	[Theory]
	[InlineData("Single Player", 1, 90f, true, "0")]
	[InlineData("Coop", 1, 90f, false, "00")]
	[InlineData("Versus", 1, 90f, true, "01")]
	[InlineData("Versus", 0, 90f, false, "00")]
	[InlineData("Versus", 0, 0.5f, true, "00")]
	public void Match_EndsPerMode(string mode, int knocked, float time, bool over, string scores)
	{
		GameManager gm = Match(mode, time);
		Character[] h = Fighters(Human);
		foreach (Character c in h.Take(knocked)) c.stats.TakeDamage(10);
		Do("wait 5");
		Assert.Equal(over, Screen().Contains("group Game Over Menu"));
		Assert.Equal(over ? 1 : 0, Get(StatisticsManager.instance, "gamesPlayed"));
		Assert.Equal(scores, string.Concat(h.Select(c => gm.GetScoreString(c.stats.playerIndex))));
	}

	/// <summary>Each match's figures start at zero; the totals add up over matches, are saved and load on the next start.</summary>
	[Fact]
	public void Statistics_SavedTotals()
	{
		for (int m = 1; m <= 3; m++)
		{
			if (m == 3)
			{
				Boot(false, prefs);
				Do("wait 1.5");
			}
			Match("Single Player", 0.5f);
			for (int i = 0; i < m % 3; i++) Do("axis Player 1 Attack Left 1", "wait 0.1", "axis Player 1 Attack Left 0", "wait 0.1");
			Do("wait 4.5", "click Results", "wait 0.1");
			Assert.Contains("text Result 1: PUNCHES THROWN: " + m % 3, Screen());
			Do("click Menu", "wait 0.5");
			Assert.Equal(m, PlayerPrefs.GetInt("LANRATO_STATS_GAMES_PLAYED", 0));
			Assert.Equal(m == 1 ? 1 : 3, PlayerPrefs.GetInt("LANRATO_STATS_PUNCHES", 0));
		}
	}

	/// <summary>Only a human's knockout of a CPU fighter scores; a knocked-out CPU fighter is replaced after the delay.</summary>
	[Fact]
	public void Match_KnockoutScoring()
	{
		GameManager gm = Match("Coop");
		Character[] h = Fighters(Human), cpu = Fighters(CPU);
		gm.OnKnockout(cpu[0], h[0]);
		gm.OnKnockout(null, cpu[0]);
		gm.OnKnockout(cpu[0], cpu[2]);
		gm.OnKnockout(h[1], cpu[1]);
		Assert.Equal("01", gm.GetScoreString(0) + gm.GetScoreString(1));
		Do("wait 3.1");
		Assert.False(cpu[0] || cpu[1] || cpu[2]);
		Assert.True(h[0]);
		Assert.Equal(3, Fighters(CPU).Length);
	}

	/// <summary>Two touch players get a control set each; its buttons drive only that player.</summary>
	[Fact]
	public void Touch_ControlsPerPlayer()
	{
		Boot(true);
		Do("wait 1.5");
		Match("Coop");
		Do("wait 0.1", "click Punch Right 2");
		Assert.Equal(new[] { "button Block 1", "button Block 2" }, Lines("button Block"));
		Character[] h = Fighters(Human);
		Assert.False(h[0].fists.Any(f => f.isPunching));
		Assert.True(h[1].fists[0].isPunching);
	}
}
