using UnityEngine;

/// <summary>
/// dotnet run --project examples/Host [-- --touch] [--prefs FILE]: loads scene 0, then runs the
/// commands read from standard input until quit, end of input or Application.Quit.
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		Engine.Reset();
		Input.touchSupported = System.Array.IndexOf(args, "--touch") >= 0;
		int prefs = System.Array.IndexOf(args, "--prefs");
		Engine.prefsFile = prefs >= 0 && prefs + 1 < args.Length ? args[prefs + 1] : "game.prefs";
		Scenes.Register();
		Engine.Start();
		string line;
		while (!Engine.hasQuit && (line = System.Console.ReadLine()) != null && Commands.Execute(line, System.Console.Out))
		{
		}
	}
}
