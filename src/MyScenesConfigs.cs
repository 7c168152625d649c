/*
 * Names the Unity scenes the game loads by string; LevelScenes lists seven level scenes in order,
 * with index 0 being Level1.
 */
using UnityEngine;
namespace NORTATRA
{
	public class MyScenesConfigs
	{
		public const string HomeScene="HomeScene";
		public const string StoryScene="StoryScene";
		public const string MapScene="MapScene";
		public const string EndingScene="EndingStoryScene";
		public static string[] LevelScenes=new string[]{"Level1","Level2","Level3","Level4","Level5","Level6","Level7"};
	}
}
