// Stand-in for the game engine (UnityEngine): saved preferences, in memory and in Engine.prefsFile.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	/// <summary>
	/// File format: one "key TAB value" a line. Only integers, as the game saves nothing else.
	/// </summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, int> values = new Dictionary<string, int>();

		public static int GetInt(string key, int defaultValue = 0)
		{
			int v;
			return values.TryGetValue(key, out v) ? v : defaultValue;
		}

		public static void SetInt(string key, int value) { values[key] = value; }
		public static void DeleteAll() { values.Clear(); }

		public static void Save()
		{
			if(Engine.prefsFile == null)
			{
				return;
			}

			StringBuilder text = new StringBuilder();
			foreach(KeyValuePair<string, int> pair in values)
			{
				text.Append(pair.Key).Append('\t').Append(pair.Value.ToString(CultureInfo.InvariantCulture)).Append('\n');
			}
			File.WriteAllText(Engine.prefsFile, text.ToString());
		}

		internal static void Load(string path)
		{
			values.Clear();
			if(path == null || !File.Exists(path))
			{
				return;
			}

			foreach(string line in File.ReadAllLines(path))
			{
				string[] parts = line.Split('\t');
				if(parts.Length == 2)
				{
					values[parts[0]] = int.Parse(parts[1], CultureInfo.InvariantCulture);
				}
			}
		}
	}
}
