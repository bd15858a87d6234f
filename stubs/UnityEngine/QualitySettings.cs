// Stand-in for the game engine (UnityEngine): graphics quality levels (no visible effect).
namespace UnityEngine
{
	public static class QualitySettings
	{
		const int defaultLevel = 3;
		static readonly string[] levelNames = { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };
		static int level = defaultLevel;

		public static string[] names { get { return (string[])levelNames.Clone(); } }

		public static int GetQualityLevel()
		{
			return level;
		}

		/// <summary>Out-of-range indices are clamped to the known levels.</summary>
		public static void SetQualityLevel(int index, bool applyExpensiveChanges)
		{
			level = Mathf.Clamp(index, 0, levelNames.Length - 1);
		}

		/// <summary>Back to the project's default level ("Good"), as on a fresh start.</summary>
		internal static void Reset()
		{
			level = defaultLevel;
		}
	}
}
