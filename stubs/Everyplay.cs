// Stand-in for the Everyplay replay service: keeps the recording state and prints each action.
using System.Collections.Generic;

public static class Everyplay
{
	static bool recording, paused, hasRecording;

	public static bool IsReadyForRecording() { return true; }

	public static void StartRecording()
	{
		recording = true;
		paused = false;
		Print("StartRecording");
	}

	/// <summary>Stopping a recording keeps it as the last one.</summary>
	public static void StopRecording()
	{
		hasRecording |= recording;
		recording = paused = false;
		Print("StopRecording");
	}

	public static void PauseRecording()
	{
		paused = recording;
		Print("PauseRecording");
	}

	public static void ResumeRecording()
	{
		paused = false;
		Print("ResumeRecording");
	}

	public static void SetMetadata(Dictionary<string, object> data)
	{
		List<string> pairs = new List<string>();
		foreach(KeyValuePair<string, object> pair in data)
		{
			pairs.Add(pair.Key + "=" + pair.Value);
		}
		Print("SetMetadata " + string.Join(", ", pairs));
	}

	public static void ShowSharingModal()
	{
		Print(hasRecording ? "ShowSharingModal" : "ShowSharingModal (no recording)");
	}

	public static void PlayLastRecording()
	{
		Print(hasRecording ? "PlayLastRecording" : "PlayLastRecording (no recording)");
	}

	static void Print(string call)
	{
		System.Console.Out.WriteLine("[Everyplay] " + call + (paused ? " (paused)" : ""));
	}

	/// <summary>No recording and none kept; called by Engine.Reset.</summary>
	internal static void Reset()
	{
		recording = paused = hasRecording = false;
	}
}
