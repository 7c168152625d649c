// Stand-in for Unity's Time, Screen and Application on an Android device: frames of 1/60 s of game
// time, a 1280x720 screen, isEditor false, platform Android, data folders on this machine.
using System;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0,
		WindowsEditor = 7,
		Android = 11
	}

	public static class Time
	{
		internal static float s_DeltaTime;
		internal static float s_UnscaledDeltaTime;
		internal static double s_Time;
		internal static int s_FrameCount;
		internal static float s_TimeScale = 1f;

		public static float deltaTime { get { return s_DeltaTime; } }
		public static float unscaledDeltaTime { get { return s_UnscaledDeltaTime; } }
		public static int frameCount { get { return s_FrameCount; } }

		internal static double s_LevelLoadTime;

		public static float timeScale
		{
			get { return s_TimeScale; }
			set
			{
				if (value < 0f)
				{
					Debug.LogError("Time.timeScale is out of range. Needs to be between 0 and 100.");
					return;
				}
				s_TimeScale = value;
			}
		}

		/// <summary>Start of a frame: unscaled time moves by one frame, scaled time by that times timeScale.</summary>
		internal static void Advance(float frameTime)
		{
			s_UnscaledDeltaTime = frameTime;
			s_DeltaTime = frameTime * s_TimeScale;
			s_Time += s_DeltaTime;
		}

		internal static void ResetState()
		{
			s_DeltaTime = 0f;
			s_UnscaledDeltaTime = 0f;
			s_Time = 0;
			s_FrameCount = 0;
			s_TimeScale = 1f;
			s_LevelLoadTime = 0;
		}
	}

	public static class Screen
	{
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
	}

	public static class Application
	{
		static string s_StreamingAssetsPath;

		public static bool isEditor { get { return false; } }
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static int targetFrameRate { get; set; } = -1;

		/// <summary>The folder in the environment variable PLAYER_DATA, else ".player" in the working folder (created on demand).</summary>
		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("PLAYER_DATA");
				if (string.IsNullOrEmpty(path))
				{
					path = Path.Combine(Directory.GetCurrentDirectory(), ".player");
				}
				path = Path.GetFullPath(path);
				Directory.CreateDirectory(path);
				return path;
			}
		}

		/// <summary>The repository's StreamingAssets folder (the first folder up that holds it and Game.csproj).</summary>
		public static string streamingAssetsPath
		{
			get
			{
				if (s_StreamingAssetsPath == null)
				{
					s_StreamingAssetsPath = FindRepoFolder("StreamingAssets");
				}
				return s_StreamingAssetsPath;
			}
		}

		/// <summary>The game's data folder; on the device it is read-only, here it is "Assets" beside StreamingAssets.</summary>
		public static string dataPath
		{
			get { return Path.Combine(Path.GetDirectoryName(streamingAssetsPath), "Assets"); }
		}

		static string FindRepoFolder(string sub)
		{
			foreach (string start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
			{
				for (DirectoryInfo dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
				{
					if (Directory.Exists(Path.Combine(dir.FullName, sub)) && File.Exists(Path.Combine(dir.FullName, "Game.csproj")))
					{
						return Path.Combine(dir.FullName, sub);
					}
				}
			}
			return Path.Combine(Directory.GetCurrentDirectory(), sub);
		}

		public static void OpenURL(string url)
		{
			Console.Out.WriteLine("Application.OpenURL: " + url);
		}

		public static void Quit()
		{
			Console.Out.WriteLine("Application.Quit");
		}
	}
}
