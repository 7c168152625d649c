using System;
using System.IO;
using System.Text;
using Player;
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
