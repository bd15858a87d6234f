// Stand-in for the game engine (UnityEngine): log output to the console; debug and gizmo drawing do nothing.
namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) { System.Console.Out.WriteLine(message); }
		public static void LogError(object message) { System.Console.Out.WriteLine("Error: " + message); }
		public static void DrawLine(Vector3 start, Vector3 end, Color color = default(Color)) { }
	}

	public static class Gizmos
	{
		public static Color color { get; set; } = Color.white;
		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
	}
}
