using System;
using System.IO;
using System.Text;
using Player;
using UnityEngine;
using Xunit;

// The engine is one static world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	/// <summary>Boots the player in-process with its own empty save folder and runs commands on it.</summary>
	public abstract class PlayerSession : IDisposable
	{
		readonly string m_dataDir = Path.Combine(Path.GetTempPath(), "player-test-" + Guid.NewGuid().ToString("N"));

		protected PlayerSession()
		{
			Directory.CreateDirectory(m_dataDir);
			Environment.SetEnvironmentVariable("PLAYER_DATA", m_dataDir);
		}

		/// <summary>Saves a PlayerPrefs file before the boot, as an earlier run would have left it.</summary>
		protected void SavedPrefs(string json)
		{
			File.WriteAllText(Path.Combine(m_dataDir, "prefs.json"), json);
		}

		/// <summary>Starts the player on scene (null: the launch screen); returns what the first frame printed.</summary>
		protected string Boot(string scene = null)
		{
			TextWriter console = Console.Out;
			StringWriter output = new StringWriter();
			Console.SetOut(output);
			try
			{
				Host.Boot(scene);
			}
			finally
			{
				Console.SetOut(console);
			}
			return output.ToString();
		}

		/// <summary>The object at path in the running game (Host.Find), inactive ones too.</summary>
		protected static GameObject Go(string path)
		{
			return Host.Find(path);
		}

		/// <summary>
		/// Opens a locked level, checks its lock screen, and passes it by a video watched in the mini shop;
		/// returns what was printed, the settle seconds after the reward included.
		/// </summary>
		protected string OpenThroughLock(string level, double settle)
		{
			Boot(level);
			string output = Run("wait 3");
			Assert.NotNull(Go("Canvas/SceneLocked(Clone)"));
			Assert.False(Go("Canvas/TalkUI").activeSelf);
			PluginManager.Instance.TestAdReady = true;
			output += Run("click MiniIapPopup(Clone)/content/btn_video");
			PluginManager.Instance.TestRaiseReward();
			PluginManager.Instance.TestAdReady = false;
			return output + Run("wait " + settle);
		}

		/// <summary>Runs the commands; returns all they printed.</summary>
		protected string Run(params string[] lines)
		{
			StringBuilder output = new StringBuilder();
			foreach (string line in lines)
			{
				output.Append(Host.Exec(line));
			}
			return output.ToString();
		}

		public void Dispose()
		{
			Environment.SetEnvironmentVariable("PLAYER_DATA", null);
			try
			{
				Directory.Delete(m_dataDir, true);
			}
			catch (IOException)
			{
			}
		}
	}
}
