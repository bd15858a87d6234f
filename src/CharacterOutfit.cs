/*
 * Builds a character's look from outfit IDs: UpdateTexture paints a 256×256 body texture from a
 * skin with pants and shirt overlays, and SetHeadPiece and SetFaceProp spawn prop objects under
 * the character's head. The IDs come from CharacterCustomizer through SetPlayerOutfit, from
 * OutfitManager through RandomizeOutfit, or from the serialized fields. LateStart applies the
 * serialized fields on the first Update, but only for characters that are peaceful at Start. The
 * generated material and texture are kept in fields and reused across calls.
 */
using UnityEngine;

public class CharacterOutfit : MonoBehaviour {

	[HideInInspector]
	public Character character;
	public SkinnedMeshRenderer bodyRenderer;
	Material material;

	public int skinID;
	/// <summary>
	/// Any value below 0 means no head piece, since SetHeadPiece only spawns a prop for indices
	/// above -1.
	/// </summary>
	public int headPieceID = -1;
	public int facePropID = -1;
	public int upperID;
	public int lowerID;

	OutfitProp hat;
	OutfitProp faceProp;

	bool isLateStarted = false;

	void Start ()
	{
		character = GetComponent<Character>();
		// Marking non-peaceful characters as already started means Update never runs LateStart for
		// them. Their serialized IDs are applied only if another call such as SetPlayerOutfit or
		// RandomizeOutfit does it.
		if(!character.isPeaceful)
		{
			isLateStarted = true;
		}
	}

	void LateStart ()
	{
		UpdateTexture();
		SetHeadPiece(headPieceID);
		SetFaceProp(facePropID);

		isLateStarted = true;
	}

	public void SetPlayerOutfit(int index)
	{
		CharacterCustomizer.instance.Load(index, out skinID, out headPieceID, out facePropID, out upperID, out lowerID);
		UpdateTexture();
		SetHeadPiece(headPieceID);
		SetFaceProp(facePropID);
		LateStart();
	}

	public void RandomizeOutfit()
	{
		OutfitManager.instance.GetRandomOutfit(out skinID, out headPieceID, out facePropID, out upperID, out lowerID);
		UpdateTexture();
		SetFaceProp(facePropID);
		SetHeadPiece(headPieceID);
	}
	// Update is called once per frame
	void Update () {
		if(false == isLateStarted && character.isPeaceful)
		{
			LateStart();
		}
	}

	public void UpdateTexture()
	{
		if(false == bodyRenderer)
		{
			bodyRenderer = GetComponentInChildren<SkinnedMeshRenderer>();
		}

		if(false == bodyRenderer)
		{
			return;
		}

		// The material is built once per component from the level's base material, and later calls
		// only swap its texture.
		if(null == material)
		{
			material = new Material(Level.Current.baseMaterial);
			material.shader = Shader.Find("Lanrato/Lightmapped Character");
		}

		// The previous body texture is released before a new one takes its place.
		if(texture)
		{
			Destroy(texture);
		}
		texture = new Texture2D(256, 256);

		Texture2D shirt = null;
		Texture2D pants = null;

		// Out-of-range skin IDs fall back to skin 0; for example, skinID 7 with five skins becomes
		// 0.
		if(skinID < 0)
		{
			skinID = 0;
		}

		if(skinID > OutfitManager.instance.skins.Length - 1)
		{
			skinID = 0;
		}

		Texture2D skin = OutfitManager.instance.skins[skinID].texture;

		if(upperID > -1)
		{
			shirt = OutfitManager.instance.GetShirt(upperID).texture;
		}

		if(lowerID > -1)
		{
			pants = OutfitManager.instance.GetPants(lowerID).texture;
		}

		// i is the row (y) and j the column (x). Pants cover the bottom-left 128×128 quadrant,
		// sampled at the same coordinates. The shirt covers the top-right quadrant, sampled 128
		// pixels lower and further left. The other two quadrants stay bare skin.
		for(int i = 0; i < 256; i++) 
		{
			for(int j = 0; j < 256; j++) 
			{
				Color skinPixel = skin.GetPixel(j, i);
				bool blend = false;
				Color blendColor = Color.white;

				if(null != pants && j < 128 && i < 128)
				{
					blendColor = pants.GetPixel(j, i);
					blend = true;
				}
				else
				{
					if(null != shirt && j > 127 && i > 127)
					{
						blendColor = shirt.GetPixel(j - 128, i - 128);
						blend = true;
					}
				}

				if(blend)
				{
					skinPixel = BlendColors(skinPixel, blendColor);
				}

				texture.SetPixel(j, i, skinPixel);
			}
		}

		// Apply uploads the SetPixel changes; without it the GPU copy keeps the blank texture.
		texture.Apply();
		material.mainTexture = texture;
		bodyRenderer.sharedMaterial = material;
	}

	public void SetHeadPiece(int index)
	{
		headPieceID = index;

		if(hat)
		{
			DestroyImmediate(hat.gameObject);
		}

		// Only indices above -1 spawn a hat, so -1 just removes the current one.
		if(	index > -1)
		{
			hat = GameObject.Instantiate(OutfitManager.instance.GetHat(headPieceID).prop) as OutfitProp;
			hat.transform.parent = GetComponent<Character>().head.transform;
			hat.transform.localPosition = hat.offset;
			hat.transform.localRotation = Quaternion.Euler(hat.rotation);

			Renderer[] hatRenderers = hat.GetComponentsInChildren<Renderer>();
			for(int i = 0; i < hatRenderers.Length; i++)
			{
				MaterialUtility.CopyMaterialParameters(Level.Current.baseMaterial, hatRenderers[i].sharedMaterial);
			}
		}
	}

	public void SetFaceProp(int index)
	{
		facePropID = index;

		if(faceProp)
		{
			DestroyImmediate(faceProp.gameObject);
		}

		if(	index > -1)
		{
			faceProp = GameObject.Instantiate(OutfitManager.instance.GetFace(facePropID).prop) as OutfitProp;
			faceProp.transform.parent = GetComponent<Character>().head.transform;
			faceProp.transform.localPosition = faceProp.offset;
			faceProp.transform.localRotation = Quaternion.Euler(faceProp.rotation);

			Renderer[] pieceRenderers = faceProp.GetComponentsInChildren<Renderer>();
			for(int i = 0; i < pieceRenderers.Length; i++)
			{
				MaterialUtility.CopyMaterialParameters(Level.Current.baseMaterial, pieceRenderers[i].sharedMaterial);
			}
		}
	}

	Texture2D texture;

	/// <summary>
	/// Each overlay pixel is handled by one of three rules. An exactly gray pixel with grayscale in
	/// (0, 0.046875] darkens the skin, and a pixel with grayscale 0 keeps the skin RGB. Any other
	/// pixel replaces the skin RGB outright, because blendFactor is then 1. For example, gray 0.03
	/// gives influence 1 − 0.099 = 0.901, so a skin channel of 0.8 becomes about 0.72.
	/// </summary>
	Color BlendColors(Color skin, Color overlay)
	{
		float blendFactor = 0;

		if(overlay.grayscale != 0)
		{
			blendFactor = 1f;
		}
		
		Color result = new Color(1, 1, 1, 1);

		if(overlay.r == overlay.g && overlay.g == overlay.b &&
			overlay.grayscale > 0 &&
			overlay.grayscale <= 0.046875f)
		{
			float grayscale = overlay.grayscale;
			float influence = Mathf.Clamp01(1f - grayscale * 3.3f);

			result.r = skin.r * influence;
			result.g = skin.g * influence;
			result.b = skin.b * influence;
			result.a = skin.a * influence;
		}
		else
		{
			result.r = Mathf.Lerp(skin.r, overlay.r, blendFactor);
			result.g = Mathf.Lerp(skin.g, overlay.g, blendFactor);
			result.b = Mathf.Lerp(skin.b, overlay.b, blendFactor);
			// In this branch alpha always comes from the overlay, even when the skin RGB is kept.
			result.a = overlay.a;
		}

		return result;
	}
}
