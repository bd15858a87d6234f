using UnityEngine;

/// <summary>
/// Persistent holder of the game's sound clips, played by name.
/// </summary>
public class AudioManager : MonoBehaviour {

	public static AudioManager instance
	{
		get;
		private set;
	}

	public AudioClip[] clips;

	void Awake()
	{
		if(!instance)
		{
			instance = this;
		}
	}

	/// <summary>
	/// Null when there is no manager or no clip of that name.
	/// </summary>
	public static AudioObject Play(string clip, Vector3 position, float volume, int priority)
	{
		if(!instance)
		{
			return null;
		}
		foreach(AudioClip c in instance.clips)
		{
			if(c.name == clip)
			{
				GameObject sound = new GameObject("Sound " + clip);
				sound.transform.position = position;
				AudioObject audioObject = sound.AddComponent<AudioObject>();
				audioObject.clip = c;
				audioObject.Play(volume, priority);
				return audioObject;
			}
		}
		return null;
	}
}
