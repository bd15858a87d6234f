// Stand-in for the game engine (UnityEngine): where the host keeps PlayerPrefs.
namespace UnityEngine
{
	public static partial class Engine
	{
		static string prefsPath;

		/// <summary>Setting it loads PlayerPrefs from the file if it exists, else they start empty; null keeps them in memory only.</summary>
		public static string prefsFile
		{
			get { return prefsPath; }
			set
			{
				prefsPath = value;
				PlayerPrefs.Load(value);
			}
		}
	}
}
