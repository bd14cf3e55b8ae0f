// Stand-in for Mad Level Manager, the level-select package that loads a mission: not the package,
// only what LevelManager calls. The host sets the two values as its loader would, and the profile
// keeps a level's completion in PlayerPrefs.
using UnityEngine;

namespace MadLevelManager
{
	public static class MadLevel
	{
		/// <summary>
		/// The arguments that the level was loaded with, e.g. "M1".
		/// </summary>
		public static string arguments;
		public static string currentLevelName;
	}

	public static class MadLevelProfile
	{
		public static void SetCompleted(string levelName, bool completed) => PlayerPrefs.SetInt(levelName + "_completed", completed ? 1 : 0);
		public static bool IsCompleted(string levelName) => PlayerPrefs.GetInt(levelName + "_completed") == 1;
	}
}
