using UnityEngine;

/// <summary>
/// A level's root. The last one awoken is Current and sets the gravity.
/// </summary>
public class Level : MonoBehaviour
{
	public static Level Current {get; private set;}

	public Material baseMaterial;
	public float gravityMultiplier = 1f;
	public string friendlyName;
	public int unlockLevel = 1;

	void Awake()
	{
		Current = this;
		// Set from the standard value, so loading levels one after another never compounds it.
		Physics.gravity = new Vector3(0, -9.81f, 0) * gravityMultiplier;
	}
}
