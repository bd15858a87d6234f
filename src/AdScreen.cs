using UnityEngine;

/// <summary>
/// The Advertising scene's component: loads the scene that Retry left from.
/// </summary>
public class AdScreen : MonoBehaviour
{
	public static int levelToLoad;

	void Start()
	{
		Application.LoadLevel(levelToLoad);
	}
}
