using UnityEngine;

/// <summary>
/// Persistent catalogue of the outfit parts: skins, shirts and pants by texture, hats and face
/// props in one array told apart by their partType.
/// </summary>
public class OutfitManager : MonoBehaviour
{
	public enum OutfitPartType { Head, Face, Skin, Upper, Lower }

	[System.Serializable]
	public class OutfitPartInfo
	{
		public string friendlyName;
		public int unlockLevel = 1;
		public Texture2D texture;
		public OutfitProp prop;
	}

	public static OutfitManager instance {get; private set;}

	public OutfitPartInfo[] skins, shirts, pants;
	public OutfitProp[] props;

	void Awake()
	{
		if(!instance)
		{
			instance = this;
		}
	}

	public OutfitPartInfo GetHat(int index)
	{
		return GetProp(OutfitPartType.Head, index);
	}

	public OutfitPartInfo GetFace(int index)
	{
		return GetProp(OutfitPartType.Face, index);
	}

	public OutfitPartInfo GetShirt(int index)
	{
		return shirts[index];
	}

	public OutfitPartInfo GetPants(int index)
	{
		return pants[index];
	}

	/// <summary>
	/// The index-th prop of that type, described by its own name and unlock level.
	/// </summary>
	OutfitPartInfo GetProp(OutfitPartType type, int index)
	{
		foreach(OutfitProp p in props)
		{
			if(p.partType == type && index-- == 0)
			{
				return new OutfitPartInfo() { friendlyName = p.friendlyName, unlockLevel = p.unlockLevel, prop = p };
			}
		}
		return null;
	}

	public OutfitPartInfo GetPart(OutfitPartType type, int index)
	{
		switch(type)
		{
			case OutfitPartType.Head:
				return GetHat(index);
			case OutfitPartType.Face:
				return GetFace(index);
			case OutfitPartType.Skin:
				return skins[index];
			case OutfitPartType.Upper:
				return GetShirt(index);
			default:
				return GetPants(index);
		}
	}

	public int GetCount(OutfitPartType type)
	{
		switch(type)
		{
			case OutfitPartType.Skin:
				return skins.Length;
			case OutfitPartType.Upper:
				return shirts.Length;
			case OutfitPartType.Lower:
				return pants.Length;
		}
		int count = 0;
		foreach(OutfitProp p in props)
		{
			if(p.partType == type) count++;
		}
		return count;
	}

	/// <summary>
	/// Locks are ignored; every part but the skin may come out as -1, none.
	/// </summary>
	public void GetRandomOutfit(out int skin, out int head, out int face, out int upper, out int lower)
	{
		skin = Random.Range(0, skins.Length);
		head = Random.Range(-1, GetCount(OutfitPartType.Head));
		face = Random.Range(-1, GetCount(OutfitPartType.Face));
		upper = Random.Range(-1, shirts.Length);
		lower = Random.Range(-1, pants.Length);
	}
}
