/*
 * Data for a wearable prop: head-relative offset and Euler rotation, slot type, display name and
 * unlock level.
 */
using UnityEngine;

public class OutfitProp : MonoBehaviour {

	public Vector3 offset;
	public Vector3 rotation;

	public OutfitManager.OutfitPartType partType = OutfitManager.OutfitPartType.Head;

	public string friendlyName = string.Empty;
	public int unlockLevel = 1;
}
