using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using NORTATRA;
using Player;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
	/// <summary>Level 6 (makeup) and level 7 (cupcake): each played from its lock screen to its end, the
	/// makeup carried from one to the other, and each level's own lock.</summary>
	public class Level6And7Tests : PlayerSession
	{
		// Seconds each dialogue line waits for its voice (MakeupManager, DessertManager), plus a little; the Next
		// button then takes a second to come in.
		static readonly int[] Level6Lines = { 5, 8, 3, 4, 7, 3, 2, 4 };
		static readonly int[] Level7Lines = { 7, 4, 6, 4 };

		/// <summary>Plays the dialogue: each line is shown, then Next; returns the lines.</summary>
		List<string> PlayDialogue(int[] waits)
		{
			List<string> lines = new List<string>();
			foreach (int seconds in waits)
			{
				string shown = Run("wait " + (seconds + 1), "show TalkUI/Text");
				lines.Add(Regex.Match(shown, "text=\"(.*)\"").Groups[1].Value);
				Run("click TalkUI/NextBtn");
			}
			return lines;
		}

		/// <summary>Opens a tool's icon bar (by drag onto target, or by a tap), picks an icon and closes the bar.</summary>
		string Choose(string tool, string target, string icon)
		{
			string open = target == null ? "click " + tool : "drag " + tool + " " + target;
			return Run(open, "wait 4", "click " + icon, "click DoneBtn", "wait 3");
		}

		static void AssertClean(string output)
		{
			Assert.DoesNotContain("Error", output);
			Assert.DoesNotContain("Exception", output);
		}

		[Fact]
		public void Level6_MakeupFromStoryToMap()
		{
			string output = OpenThroughLock("Level6", 2);
			List<string> lines = PlayDialogue(Level6Lines);
			output += Run("wait 4");
			output += Choose("CombTool", "HairArea", "HairIconsBar/Icon2");
			output += Choose("EyeshadowTool", "EyeshadowCanvas/Left,EyeshadowCanvas/Right", "EyeshadowIconsBar/Icon3");
			output += Choose("EyelashTool", "EyelashCanvas/Left,EyelashCanvas/Right", "EyelashIconsBar/Icon2");
			output += Choose("LipstickTool", "MouthCanvas/Left,MouthCanvas/Right", "LipstickIconsBar/Icon3");
			output += Run("drag ClothesTool clothing1", "wait 8");

			Assert.Equal(8, new HashSet<string>(lines).Count);
			Assert.StartsWith("Hi, Harley.", lines[0]);
			Assert.StartsWith("I’m so happy!", lines[7]);
			foreach (string tool in new[] { "CombTool", "EyeshadowTool", "EyelashTool", "LipstickTool", "ClothesTool" })
			{
				Assert.Contains("toolDone------>" + tool, output);
			}
			Assert.Contains("Scene loaded: MapScene", output);
			Assert.Equal(7, PlayerPrefs.GetInt("UnlockMapLevel", 1));
			Assert.Equal(new[] { 2, 3, 2, 3 }, new[] { GameData.Instance.hairIndex, GameData.Instance.eyeshadowIndex,
				GameData.Instance.eyelashIndex, GameData.Instance.lipstickIndex });
			AssertClean(output);
		}

		[Fact]
		public void Level7_DessertToEndingStory()
		{
			string output = OpenThroughLock("Level7", 2);
			output += Run("wait 2");
			output += Choose("CupTool", null, "CupIconsBar/Icon2");
			output += Choose("CakeTool", null, "CakeIconsBar/Icon3");
			output += Choose("CreamTool", null, "CreamIconsBar/Icon1");
			output += Choose("DecorationTool", null, "DecorationIconsBar/Icon2");
			output += Choose("SpoonTool", null, "SpoonIconsBar/Icon3");
			output += Run("show Cake/CupFront", "show Cake/Spoon");
			List<string> lines = PlayDialogue(Level7Lines[..2]);
			// Harley's line: she talks, and the end of her talk clip brings her back to standby.
			string harley = Run("wait 0.5", "show Harley");
			lines.AddRange(PlayDialogue(Level7Lines[2..]));
			harley += Run("show Harley");
			output += Run("wait 7");

			Assert.Contains("sprite=cup_front2", output);
			Assert.Contains("sprite=spoon3", output);
			Assert.StartsWith("You're completely different", lines[0]);
			Assert.StartsWith("I don't care.", lines[3]);
			Assert.Matches("(?s)state=Lv7_talk.*state=Lv7_standby", harley);
			Assert.Contains("Scene loaded: EndingStoryScene", output);
			// The video unlocked level 7 under its own id.
			Assert.True(PlayerPrefs.HasKey(MyScenesConfigs.LevelScenes[6]));
			Assert.False(PlayerPrefs.HasKey(MyScenesConfigs.LevelScenes[5]));
			AssertClean(output);
		}

		/// <summary>The makeup chosen in level 6 is kept in the one GameData that outlives the scene, and level 7
		/// dresses Harley from it; hair 0 keeps her own hair.</summary>
		[Theory]
		[InlineData(3, 2, 4)]
		[InlineData(0, 1, 1)]
		public void Level7_ShowsTheMakeupChosenInLevel6(int hair, int eyeshadow, int eyelash)
		{
			SavedPrefs(Stamps(MyScenesConfigs.LevelScenes[5], 0, MyScenesConfigs.LevelScenes[6], 0));
			Boot("Level6");
			Run("wait 2");
			MakeupController makeup = Host.Find("MakeupController").GetComponent<MakeupController>();
			if (hair != 0)
			{
				makeup.ChageHairStyle(hair);
			}
			makeup.ChangeEyeshadow(eyeshadow);
			makeup.ChangeEyelash(eyelash);
			Run("wait 1");
			SceneManager.LoadScene("Level7");
			string output = Run("wait 2", "show Harley/Eyeshadow", "show Harley/Eyelash", "show Harley/HairFront");

			Assert.Single(Engine.AllRoots(), root => root.name == "GameData");
			Assert.Contains("sprite=eyeshadow" + eyeshadow, output);
			Assert.Contains("sprite=eyelash" + eyelash, output);
			Assert.Contains(hair != 0 ? "sprite=hair" + hair : "sprite=none", output);
			Assert.Equal(hair == 0, Host.Find("Harley/slots/hair_up/mesh").GetComponent<MeshRenderer>().enabled);
			AssertClean(output);
		}

		/// <summary>Level 7 opens only with its own video unlock under 24 hours old.</summary>
		[Theory]
		[InlineData(6, 1, false)]
		[InlineData(5, 1, true)]
		public void Level7_LocksUnderItsOwnId(int stampedLevel, int hoursAgo, bool locked)
		{
			SavedPrefs(Stamps(MyScenesConfigs.LevelScenes[stampedLevel], hoursAgo));
			Boot("Level7");
			Run("wait 4");

			Assert.Equal(locked, Host.Find("SceneLocked(Clone)") != null);
			Assert.Equal(!locked, Host.Find("Canvas/Left_Anchor/FirstBar").activeSelf);
		}

		/// <summary>A prefs file holding video unlock stamps (id, hours ago, ...) as UnlockManager saves them.</summary>
		static string Stamps(params object[] idsAndHours)
		{
			List<string> entries = new List<string>();
			for (int i = 0; i < idsAndHours.Length; i += 2)
			{
				long ticks = DateTime.Now.AddHours(-(int)idsAndHours[i + 1]).Ticks;
				entries.Add("\"" + idsAndHours[i] + "\": \"" + ticks + "\"");
			}
			return "{\"strings\": {" + string.Join(", ", entries) + "}}";
		}
	}
}
