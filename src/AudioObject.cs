using UnityEngine;

/// <summary>
/// One sound playing at a point, removed once its clip has played.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class AudioObject : MonoBehaviour {

	public AudioClip clip;

	public void Play(float volume, int priority)
	{
		AudioSource source = GetComponent<AudioSource>();
		source.clip = clip;
		source.volume = volume;
		source.priority = priority;
		source.Play();
		Destroy(gameObject, clip.length);
	}
}
