using System;
using NORTATRA;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
	/// <summary>Level3, the treatment (RenewManager), and Level4, the potion (MakeAntidoteManager).</summary>
	public class Level3And4Tests : PlayerSession
	{
		/// <summary>Level3's story after its first line: Next, then each line's time, the last Next and the tools' arrival.</summary>
		static readonly string[] Story3 =
		{
			"click NextBtn", "wait 3", "click NextBtn", "wait 3.5", "click NextBtn", "wait 7", "click NextBtn", "wait 8",
			"click NextBtn", "wait 2.5", "click NextBtn", "wait 3", "click NextBtn", "wait 7", "click NextBtn", "wait 4"
		};

		/// <summary>Level4's opening story after its first line, the same way.</summary>
		static readonly string[] Story4 =
		{
			"click NextBtn", "wait 3", "click NextBtn", "wait 5", "click NextBtn", "wait 3", "click NextBtn", "wait 2.5",
			"click NextBtn", "wait 2", "click NextBtn", "wait 6", "click NextBtn", "wait 6.5", "click NextBtn", "wait 3",
			"click NextBtn", "wait 5.5", "click NextBtn", "wait 3", "click NextBtn", "wait 4"
		};

		static string Text(string path)
		{
			return Go(path).GetComponent<Text>().text;
		}

		/// <summary>Opens the level with the 24-hour video unlock saved as UnlockManager saves it, and plays its story.</summary>
		void OpenUnlocked(string level, string[] story)
		{
			SavedPrefs("{\"strings\":{\"" + level + "\":\"" + DateTime.Now.Ticks + "\"}}");
			Boot(level);
			Run("wait 4");
			Run(story);
		}

		/// <summary>Opens the level through its lock screen (a video watched in the mini shop).</summary>
		void OpenThroughLock(string level)
		{
			OpenThroughLock(level, 6);
			Assert.Null(Go("SceneLocked(Clone)"));
		}

		[Fact]
		public void TreatmentFromLockScreenToMap()
		{
			OpenThroughLock("Level3");
			Assert.Equal("Oh, are you the daughter of that evil witch?", Text("TalkUI/Text"));
			string output = Run(Story3);
			Assert.Null(Go("View1"));
			Assert.True(Go("View2").activeSelf);

			output += Run("drag TweezersTool Whisker1,Plate", "wait 1", "drag TweezersTool Whisker2,Plate", "wait 4",
				"drag CreamTool Blob1 2", "wait 1", "drag CreamTool Blob2 2", "wait 1", "drag CreamTool Blob3 2", "wait 4",
				"drag NeedleTool hole1", "wait 3.5", "drag NeedleTool hole2", "wait 3.5", "drag NeedleTool hole3", "wait 4",
				"drag EmptyCupTool Spring", "wait 2");
			for (int i = 1; i <= 8; i++)
			{
				output += Run("click Droplet" + i);
			}
			output += Run("wait 5", "drag CupTool Mouth", "wait 8", "drag MagicTool Body", "wait 5");
			// A piece dropped on another piece's slot goes back to its place below.
			output += Run("drag TopTools/Piece2 Slot4", "wait 1.5");
			Assert.Equal(Go("BottomTools/Piece2").transform.position, Go("TopTools/Piece2").transform.position);
			for (int i = 1; i <= 5; i++)
			{
				output += Run("drag TopTools/Piece" + i + " Slot" + i, "wait 1.5");
			}
			Assert.Equal(Vector3.one, Go("MagicStick").transform.localScale);
			output += Run("wait 12");

			foreach (string tool in new[] { "TweezersTool", "CreamTool", "NeedleTool", "EmptyCupTool", "CupTool", "MagicTool" })
			{
				Assert.Contains("toolDone------>" + tool, output);
			}
			Assert.Contains("Scene loaded: MapScene", output);
			Assert.Equal(4, PlayerPrefs.GetInt("UnlockMapLevel"));
			Assert.DoesNotContain("Error", output);
			Assert.DoesNotContain("Exception", output);
		}

		[Fact]
		public void PotionFromLockScreenToMap()
		{
			OpenThroughLock("Level4");
			Assert.Equal("Hi, Harley. I’m William.", Text("TalkUI/Text"));
			string output = Run(Story4);
			Assert.False(Go("View1").activeSelf);
			Assert.True(Go("View2").activeSelf);

			output += Run("drag GlassTool PotCol", "wait 3", "drag TweezersTool FeatherCol,PotCol", "wait 1",
				"drag TweezersTool FeatherCol,PotCol", "wait 1", "drag TweezersTool FeatherCol,PotCol", "wait 4",
				"drag GrassTool PotCol", "wait 4", "drag DollTool PotCol", "wait 7", "drag StickTool PotCol", "wait 1.5",
				"drag StickDrag PotCol 3", "wait 1.5", "drag BottleTool PotCol", "wait 7");
			Assert.True(Go("View1").activeSelf);
			Assert.Equal("Here you are.", Text("TalkUI/Text"));
			output += Run("click NextBtn", "wait 5.5");
			Assert.Equal("Thank you so much! Are you Ok? You're bleeding!", Text("TalkUI/Text"));
			output += Run("click NextBtn", "wait 2.5", "click NextBtn", "wait 5");

			foreach (string tool in new[] { "GlassTool", "TweezersTool", "GrassTool", "DollTool", "StickTool", "BottleTool" })
			{
				Assert.Contains("toolDone------>" + tool, output);
			}
			Assert.Contains("Scene loaded: MapScene", output);
			Assert.Equal(5, PlayerPrefs.GetInt("UnlockMapLevel"));
			Assert.DoesNotContain("Error", output);
			Assert.DoesNotContain("Exception", output);
		}

		/// <summary>
		/// The tweezers pick a whisker on the first hover and put it on the plate on the next; let go before the plate
		/// and the whisker goes back on the face; two placed whiskers finish the tool.
		/// </summary>
		[Fact]
		public void WhiskerStepsNeedThePlateAndTwoWhiskers()
		{
			OpenUnlocked("Level3", Story3);
			Transform whisker = Go("Whisker1").transform;

			string output = Run("drag TweezersTool Whisker1", "wait 1");
			Assert.Equal(1f, whisker.localScale.x);
			Assert.True(whisker.GetComponent<Collider2D>().enabled);

			output += Run("drag TweezersTool Whisker1,Plate", "wait 1");
			Assert.Equal(0f, whisker.localScale.x);
			Assert.False(whisker.GetComponent<Collider2D>().enabled);
			Assert.DoesNotContain("toolDone", output);

			output += Run("drag TweezersTool Whisker2,Plate", "wait 1");
			Assert.Contains("toolDone------>TweezersTool", output);
		}

		/// <summary>
		/// Three holes sewn finish the needle and the holes come back whole two seconds later, open to the needle
		/// again; a second round of three brings them back once more.
		/// </summary>
		[Fact]
		public void SewnHolesComeBackAndCanBeSewnAgain()
		{
			OpenUnlocked("Level3", Story3);
			string[] round =
			{
				"drag NeedleTool hole1", "wait 3.5", "drag NeedleTool hole2", "wait 3.5", "drag NeedleTool hole3", "wait 6"
			};
			SpriteRenderer hole = Go("hole1").GetComponent<SpriteRenderer>();
			string output = Run(round);
			Assert.Contains("toolDone------>NeedleTool", output);
			Assert.True(hole.GetComponent<Collider2D>().enabled);

			output += Run(round[0], round[1]);
			Assert.Equal("hole1_4", hole.sprite.name);
			output += Run(round[2], round[3], round[4], round[5]);
			Assert.Equal("hole1", hole.sprite.name);
			Assert.Equal(1f, hole.color.a);
			Assert.True(hole.GetComponent<Collider2D>().enabled);
			Assert.DoesNotContain("Exception", output);
		}

		/// <summary>
		/// A feather goes into the pot only when it was picked up from the pile in the same drag: the pot alone does
		/// nothing, and a new drag starts from the pile again; the third feather finishes the tweezers.
		/// </summary>
		[Fact]
		public void FeatherStepsStartAtThePileEachDrag()
		{
			OpenUnlocked("Level4", Story4);
			Transform feathers = Go("Pot/Feather").transform;
			Run("drag GlassTool PotCol", "wait 3");

			string output = Run("drag TweezersTool PotCol", "wait 1", "drag TweezersTool FeatherCol", "wait 1",
				"drag TweezersTool PotCol", "wait 1");
			Assert.False(feathers.GetChild(0).gameObject.activeSelf);

			output += Run("drag TweezersTool FeatherCol,PotCol", "wait 1", "drag TweezersTool FeatherCol,PotCol", "wait 1");
			Assert.True(feathers.GetChild(1).gameObject.activeSelf);
			Assert.False(feathers.GetChild(2).gameObject.activeSelf);
			Assert.DoesNotContain("toolDone------>TweezersTool", output);

			output += Run("drag TweezersTool FeatherCol,PotCol", "wait 1");
			Assert.Contains("toolDone------>TweezersTool", output);
		}

		/// <summary>
		/// Each frame of stirring adds more than the one before (n/10000): a short stir leaves the slider part full
		/// and the stick unfinished, stirring on fills it, and only a full slider finishes the stick and brings the bottle.
		/// </summary>
		[Fact]
		public void StirringFillsTheSliderByGrowingSteps()
		{
			OpenUnlocked("Level4", Story4);
			Run("drag GlassTool PotCol", "wait 3");
			for (int i = 0; i < 3; i++)
			{
				Run("drag TweezersTool FeatherCol,PotCol", "wait 1");
			}
			Run("wait 3", "drag GrassTool PotCol", "wait 4", "drag DollTool PotCol", "wait 7", "drag StickTool PotCol", "wait 1.5");
			Slider slider = MakeAntidoteManager.Instance.pageViewController.slider;

			// 71 frames of stirring: 71 * 72 / 2 / 10000.
			string output = Run("drag StickDrag PotCol 1");
			Assert.Equal(0.2556f, slider.value, 3);
			Assert.True(Go("StickDrag").activeSelf);
			Assert.DoesNotContain("toolDone------>StickTool", output);

			// Another 71 frames go on from there (72 to 142): the sum passes 1 and is held at 1.
			output += Run("drag StickDrag PotCol 1", "wait 1.5");
			Assert.Equal(1f, slider.value);
			Assert.Contains("toolDone------>StickTool", output);
			Assert.False(Go("StickDrag").activeSelf);
			Assert.True(Go("BottleTool").activeSelf);
		}

		/// <summary>Each droplet fills an eighth of the cup; seven leave the popup open, the eighth fills it and swaps the cups.</summary>
		[Fact]
		public void EightDropletsFillTheCup()
		{
			OpenUnlocked("Level3", Story3);
			Run("drag EmptyCupTool Spring", "wait 2");
			Image water = Go("WaterCollectPopUp(Clone)/content/Water").GetComponent<Image>();
			for (int i = 1; i <= 7; i++)
			{
				Run("click Droplet" + i);
			}
			string output = Run("wait 5");
			Assert.Equal(0.875f, water.fillAmount);
			Assert.NotNull(Go("WaterCollectPopUp(Clone)"));
			Assert.DoesNotContain("toolDone", output);

			output += Run("click Droplet8", "wait 1.2");
			Assert.Equal(1f, water.fillAmount);
			output += Run("wait 3");
			Assert.Null(Go("WaterCollectPopUp(Clone)"));
			Assert.Contains("toolDone------>EmptyCupTool", output);
			Assert.False(Go("EmptyCupTool").activeSelf);
			Assert.True(Go("CupTool").activeSelf);
		}
	}
}
