// Stand-in for the Anti-Cheat Toolkit's ObscuredPrefs (CodeStage): the player's saved values,
// kept in memory for the run with no encoding; an unset key reads 0 or false.
using System.Collections.Generic;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	public static class ObscuredPrefs
	{
		static Dictionary<string, int> values = new Dictionary<string, int>();

		public static int GetInt(string key)
		{
			int value;
			return values.TryGetValue(key, out value) ? value : 0;
		}

		public static void SetInt(string key, int value)
		{
			values[key] = value;
		}

		public static bool GetBool(string key)
		{
			return GetInt(key) == 1;
		}

		public static void SetBool(string key, bool value)
		{
			SetInt(key, value ? 1 : 0);
		}

		public static void DeleteAll()
		{
			values.Clear();
		}
	}
}
