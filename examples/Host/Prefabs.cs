using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// The prefabs and placeholder art that the editor project would hold as assets, built anew by
/// each Scenes.Register (Engine.Reset forgets assets).
/// </summary>
public static class Prefabs
{
	public const int LevelGeometry = 8;

	public static Character fighter;
	public static Level[] levels;
	public static OutfitProp[] props;
	public static OutfitListEntry entry;
	public static Material propMaterial, highlight, indicator;

	internal static void Build()
	{
		// Materials come first: Fighter reads indicator, and LevelPrefab and WeaponProp read
		// propMaterial.
		propMaterial = Mat("Placeholder/Prop", Color.gray, 16);
		highlight = Mat("Placeholder/Highlight", Color.yellow, 4);
		indicator = Mat("Unlit/Transparent", Color.white, 4);
		fighter = Engine.Asset(Fighter);
		levels = new[]
		{
			Engine.Asset(() => LevelPrefab("Arena", new Color(0.8f, 0.7f, 0.5f), 1, 1f)),
			Engine.Asset(() => LevelPrefab("Moon", new Color(0.6f, 0.6f, 0.7f), 2, 0.5f))
		};
		props = new[]
		{
			Engine.Asset(() => Prop("Cap", OutfitManager.OutfitPartType.Head, 1, new Vector3(0, 0.2f, 0))),
			Engine.Asset(() => Prop("Top Hat", OutfitManager.OutfitPartType.Head, 2, new Vector3(0, 0.25f, 0))),
			Engine.Asset(() => Prop("Glasses", OutfitManager.OutfitPartType.Face, 1, new Vector3(0, 0.03f, 0.18f)))
		};
		entry = Engine.Asset(Entry);
	}

	/// <summary>A plain-colour texture standing in for the art.</summary>
	internal static Texture2D Tex(string name, Color c, int size)
	{
		Texture2D t = new Texture2D(size, size);
		Color[] p = new Color[size * size];
		for (int i = 0; i < p.Length; i++) p[i] = c;
		t.SetPixels(p);
		// Apply uploads the SetPixels changes; without it the texture keeps its old contents on
		// the GPU.
		t.Apply();
		t.name = name;
		return t;
	}

	internal static Material Mat(string shader, Color c, int size)
	{
		Material m = new Material(Shader.Find(shader));
		m.name = shader;
		m.color = c;
		m.mainTexture = Tex(shader, c, size);
		return m;
	}

	internal static GameObject Go(string name, Transform parent, Vector3 pos)
	{
		GameObject g = new GameObject(name);
		// The parent is set before localPosition, so pos is relative to the parent.
		if (parent) g.transform.parent = parent;
		g.transform.localPosition = pos;
		return g;
	}

	internal static T Add<T>(string name, Transform parent, Vector3 pos) where T : Component
	{
		return Go(name, parent, pos).AddComponent<T>();
	}

	/// <summary>A UI object: a RectTransform with T.</summary>
	internal static T Ui<T>(string name, Transform parent, float x = 0, float y = 0) where T : Component
	{
		// Passing RectTransform to the constructor makes it the object's transform in place of a
		// plain Transform.
		GameObject g = new GameObject(name, typeof(RectTransform));
		if (parent) g.transform.parent = parent;
		g.transform.localPosition = new Vector3(x, y, 0);
		return g.AddComponent<T>();
	}

	internal static Button Btn(string name, Transform parent, params UnityAction[] onClick)
	{
		Button b = Ui<Button>(name, parent);
		b.gameObject.AddComponent<Image>();
		// Listeners run in the order given, so Scenes can set a game mode before starting the
		// game.
		foreach (UnityAction a in onClick) b.onClick.AddListener(a);
		return b;
	}

	internal static Text Txt(string name, Transform parent, string text)
	{
		Text t = Ui<Text>(name, parent);
		t.text = text;
		return t;
	}

	internal static Image Img(string name, Transform parent, Color c)
	{
		Image i = Ui<Image>(name, parent);
		i.color = c;
		return i;
	}

	static Character Fighter()
	{
		GameObject root = new GameObject("Fighter");
		Character c = root.AddComponent<Character>();
		root.AddComponent<CharacterStats>();
		CharacterOutfit outfit = root.AddComponent<CharacterOutfit>();
		CharacterPart hip = Part("Hip", root.transform, new Vector3(0, 1f, 0), 0.3f, 1f);
		outfit.bodyRenderer = hip.gameObject.AddComponent<SkinnedMeshRenderer>();
		// A trigger sphere of radius 0.8 on the hip, carrying a PickupCollector owned by this
		// fighter.
		SphereCollider pickup = Add<SphereCollider>("Pickup", hip.transform, Vector3.zero);
		pickup.radius = 0.8f;
		pickup.isTrigger = true;
		pickup.gameObject.AddComponent<PickupCollector>().owner = c;
		// Sits 0.75 below the hip, at y = 0.25 on the fighter.
		c.targetMarker = Add<MeshRenderer>("Target Marker", hip.transform, new Vector3(0, -0.75f, 0));
		c.targetMarker.sharedMaterial = indicator;
		CharacterPart head = Part("Head", root.transform, new Vector3(0, 1.6f, 0), 0.2f, 1f);
		Face face = head.gameObject.AddComponent<Face>();
		face.mouth = Go("Mouth", head.transform, new Vector3(0, -0.08f, 0.18f)).transform;
		face.noseBleedParticles = Add<ParticleSystem>("Nose Bleed", head.transform, new Vector3(0, 0, 0.2f));
		c.head = head.transform;
		c.hip = hip.transform;
		c.face = face;
		// Fists at x = ±0.35, 1.3 up and 0.3 forward, with hardness 2 against 1 for hip and head.
		c.fists = new[] { Fist("Left Fist", root.transform, -0.35f), Fist("Right Fist", root.transform, 0.35f) };
		return c;
	}

	static CharacterPart Fist(string name, Transform root, float x)
	{
		CharacterPart p = Part(name, root, new Vector3(x, 1.3f, 0.3f), 0.12f, 2f);
		p.comboParticles = Add<ParticleSystem>("Combo Particles", p.transform, Vector3.zero);
		return p;
	}

	static CharacterPart Part(string name, Transform root, Vector3 pos, float radius, float hardness)
	{
		GameObject g = Go(name, root, pos);
		g.AddComponent<Rigidbody>();
		g.AddComponent<SphereCollider>().radius = radius;
		CharacterPart p = g.AddComponent<CharacterPart>();
		p.hardness = hardness;
		return p;
	}

	/// <summary>A 16 x 16 floor walled in (thick and high: hard hits fling parts at 12 m/s), a crate, a bat to pick up and a push zone in a corner.</summary>
	static Level LevelPrefab(string name, Color color, int unlockLevel, float gravity)
	{
		Level l = Add<Level>(name, null, Vector3.zero);
		l.friendlyName = name;
		l.unlockLevel = unlockLevel;
		l.gravityMultiplier = gravity;
		l.baseMaterial = Mat("Placeholder/Level", color, 64);
		l.baseMaterial.SetFloat("_Fog", 0.02f);
		l.baseMaterial.SetColor("_FogColor", color);
		l.baseMaterial.SetVector("_LightDir", new Vector4(0.3f, -1f, 0.2f, 0));
		l.gameObject.AddComponent<LevelMeshCombiner>().referenceTextureSize = 64;
		Transform t = l.transform;
		// Thick, as the stand-in's physics has no continuous collision and hard hits move a part metres a step.
		Block("Floor", t, new Vector3(0, -5f, 0), new Vector3(24, 10, 24));
		// The floor's top is y = 0 (centre -5, height 10). Walls stand from 0 to 20, and their
		// inner faces at ±8 enclose the 16 x 16 floor. The east and west walls, 16 deep, fit
		// between north and south.
		Block("North Wall", t, new Vector3(0, 10f, 10f), new Vector3(24, 20, 4));
		Block("South Wall", t, new Vector3(0, 10f, -10f), new Vector3(24, 20, 4));
		Block("East Wall", t, new Vector3(10f, 10f, 0), new Vector3(4, 20, 16));
		Block("West Wall", t, new Vector3(-10f, 10f, 0), new Vector3(4, 20, 16));
		// Half a unit up, so a unit box rests on the floor, in the corner at x = -6.5, z = 6.5.
		GameObject crate = Go("Crate", t, new Vector3(-6.5f, 0.5f, 6.5f));
		crate.AddComponent<BoxCollider>();
		crate.AddComponent<MeshRenderer>().sharedMaterial = propMaterial;
		crate.AddComponent<LevelProp>();
		WeaponProp("Bat", t, new Vector3(6f, 0.1f, 6f));
		// The 3 x 2 x 3 trigger spans x 4 to 7, y 0 to 2 and z -7 to -4, inside the walls.
		Zone("Push Zone", t, new Vector3(5.5f, 1f, -5.5f), Forcefield.ForceType.Push, 0.02f);
		return l;
	}

	/// <summary>The Cube and its collider on separate children, since the combiner deactivates the Cube.</summary>
	static void Block(string name, Transform level, Vector3 pos, Vector3 size)
	{
		GameObject g = Go(name, level, pos);
		Cube c = Add<Cube>("Mesh", g.transform, Vector3.zero);
		c.scale = size;
		BoxCollider b = Add<BoxCollider>("Collider", g.transform, Vector3.zero);
		b.size = size;
		// The parent and both children all go on the LevelGeometry layer.
		g.layer = c.gameObject.layer = b.gameObject.layer = LevelGeometry;
	}

	internal static GameObject WeaponProp(string name, Transform parent, Vector3 pos)
	{
		GameObject g = Go(name, parent, pos);
		g.AddComponent<Rigidbody>().drag = 2f;
		g.AddComponent<BoxCollider>().size = new Vector3(0.8f, 0.15f, 0.15f);
		g.AddComponent<MeshRenderer>().sharedMaterial = propMaterial;
		g.AddComponent<Weaponizer>();
		g.AddComponent<LevelProp>();
		return g;
	}

	internal static Forcefield Zone(string name, Transform parent, Vector3 pos, Forcefield.ForceType type, float magnitude)
	{
		Forcefield f = Add<Forcefield>(name, parent, pos);
		f.forceType = type;
		f.forceMagnitude = magnitude;
		BoxCollider b = f.gameObject.AddComponent<BoxCollider>();
		b.isTrigger = true;
		b.size = new Vector3(3, 2, 3);
		return f;
	}

	static OutfitProp Prop(string name, OutfitManager.OutfitPartType type, int unlockLevel, Vector3 offset)
	{
		OutfitProp p = Add<OutfitProp>(name, null, Vector3.zero);
		p.friendlyName = name;
		p.partType = type;
		p.unlockLevel = unlockLevel;
		p.offset = offset;
		p.gameObject.AddComponent<MeshFilter>();
		// Each prop gets a material of its own, not the shared propMaterial.
		p.gameObject.AddComponent<MeshRenderer>().sharedMaterial = Mat("Placeholder/Prop", Color.black, 4);
		return p;
	}

	static OutfitListEntry Entry()
	{
		Button b = Ui<Button>("Entry", null);
		b.gameObject.AddComponent<Image>();
		OutfitListEntry e = b.gameObject.AddComponent<OutfitListEntry>();
		e.textView = Txt("Label", b.transform, "");
		e.idleColor0 = new Color(0.9f, 0.9f, 0.9f);
		e.idleColor1 = new Color(0.8f, 0.8f, 0.8f);
		e.lockedColor = new Color(0.4f, 0.4f, 0.4f);
		b.onClick.AddListener(e.OnSelected);
		return e;
	}
}
