/*
 * Keeps the first instance that wakes as the shared one and passes each call straight on to
 * Everyplay or Advertisement. isEveryplayReady is read only once, at Start.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using System.Collections.Generic;

/// <summary>
/// Persistent front for the replay service (Everyplay) and the ad service.
/// </summary>
public class GameServices : MonoBehaviour
{
	public static GameServices instance {get; private set;}
	public static bool allowPlayerInput = true;
	public static bool isEveryplayReady;

	public Material weaponPickupHighlightMaterial;

	void Awake()
	{
		// A later copy does not take over instance, so the first one stays in use.
		if(!instance)
		{
			instance = this;
		}
	}

	void Start()
	{
		isEveryplayReady = Everyplay.IsReadyForRecording();
	}

	public void StartRecording()
	{
		Everyplay.StartRecording();
	}

	public void StopRecording()
	{
		Everyplay.StopRecording();
	}

	public void PauseRecording()
	{
		Everyplay.PauseRecording();
	}

	public void ShareReplay()
	{
		Everyplay.ShowSharingModal();
	}

	public void WatchReplay()
	{
		Everyplay.PlayLastRecording();
	}

	public void SetReplayMetadata(Dictionary<string, object> metadata)
	{
		Everyplay.SetMetadata(metadata);
	}

	public void ShowAD()
	{
		Advertisement.Show();
	}
}
