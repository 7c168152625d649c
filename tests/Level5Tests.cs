/*
 * Boots Level5 either through its lock screen or with a saved video unlock, then drives the care
 * tools with drag and click commands and reads the results from the CureWingManager singleton. The
 * tools come into play one after another (soap, shower, towel, swab, comb, then gems), so each
 * test rubs them in that order. Prefs have to be saved before Boot so the level reads them when it
 * loads.
 */
using System;
using NORTATRA;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
	/// <summary>Level5, wing care (CureWingManager).</summary>
	public class Level5Tests : PlayerSession
	{
		/// <summary>
		/// Read from the singleton on each access, so it belongs to whichever scene the current
		/// test booted and only works after Boot.
		/// </summary>
		static CureWingUiController Ui
		{
			get { return CureWingManager.Instance.uiController; }
		}

		/// <summary>Opens Level5 with the 24-hour video unlock saved as UnlockManager saves it, and plays the story.</summary>
		void OpenUnlocked()
		{
			// A stamp of the current time keeps the 24-hour unlock fresh, so the lock screen stays
			// away.
			SavedPrefs("{\"strings\":{\"Level5\":\"" + DateTime.Now.Ticks + "\"}}");
			Boot("Level5");
			Run("wait 6", "click NextBtn", "wait 5");
		}

		/// <summary>Drags tool over each target, rubbing for seconds, and waits for it to come home.</summary>
		string Rub(string tool, double seconds, params string[] targets)
		{
			string output = "";
			foreach (string target in targets)
			{
				// Each target gets its own drag held for the given seconds; the 0.6 s wait lets
				// the tool return before the next drag starts.
				output += Run("drag " + tool + " " + target + " " + seconds, "wait 0.6");
			}
			return output;
		}

		[Fact]
		public void WingCareFromLockScreenToMap()
		{
			OpenThroughLock("Level5", 2);
			Assert.Null(Go("SceneLocked(Clone)"));
			Assert.Contains("I plucked my feather", Go("TalkUI/Text").GetComponent<Text>().text);

			string output = Run("wait 7", "click NextBtn", "wait 5");
			Assert.Null(Go("View1"));
			Assert.True(Go("View2").activeSelf);
			// The order matters: the shower stays hidden until the soap is finished, and the same
			// holds for each later tool.
			output += Rub("SoapTool", 2.5, "Foam1", "Foam2", "Foam3", "Foam4", "Foam5", "Foam6");
			output += Rub("ShowerTool", 1, "Foam1", "Foam2", "Foam3", "Foam4", "Foam5", "Foam6");
			output += Rub("TowelTool", 1, "Drop1", "Drop2", "Drop3", "Drop4", "Drop5", "Drop6");
			output += Rub("SwabTool", 0.5, "Wound1", "Wound2", "Wound3");
			output += Rub("CombTool", 2, "Messy1", "Messy2");
			foreach (string tool in new[] { "SoapTool", "ShowerTool", "TowelTool", "SwabTool", "CombTool" })
			{
				Assert.Contains("toolDone------>" + tool, output);
			}
			Assert.Equal(Color.white, Go("DiamondTool/Image").GetComponent<Image>().color);

			// A gem dropped on the wing opens the gem bar; gems dragged on the wing stay, one dragged off goes.
			output += Run("drag DiamondTool Wing", "wait 4", "click Item_2", "click Item_3",
				"drag Accessories/gem1 Wing", "drag Accessories/gem2 DiamondTool", "wait 1");
			Transform gems = CureWingManager.Instance.pageViewController.accessoryContainer;
			// The gem bar opens with 1 gem and the two clicks add 2, making 3; dragging gem2 off
			// the wing removes it, leaving 2.
			Assert.Equal(2, gems.childCount);
			Vector3 gem1 = gems.Find("gem1").position;
			Assert.True(Go("Wing").GetComponent<Collider2D>().OverlapPoint(gem1));

			output += Run("click DoneBtn", "wait 2");
			Assert.True(Go("HarleyFinish").activeSelf);
			Assert.False(Go("View2").activeSelf);
			output += Run("wait 6");
			Assert.Contains("toolDone------>DiamondTool", output);
			Assert.Contains("Scene loaded: MapScene", output);
			Assert.Equal(6, PlayerPrefs.GetInt("UnlockMapLevel", 1));
			Assert.DoesNotContain("Error", output);
			Assert.DoesNotContain("Exception", output);
		}

		[Fact]
		public void SoapCountsSixFoamSpotsAndTheShowerWashesAllSixOff()
		{
			OpenUnlocked();
			// Five of the six spots leave the soap unfinished and the finished count at 0.
			Rub("SoapTool", 2.5, "Foam1", "Foam2", "Foam3", "Foam4", "Foam5");
			Assert.True(Go("SoapTool").activeSelf);
			Assert.False(Go("ShowerTool").activeSelf);
			Assert.Equal(0, Ui.toolsFinishedCount);

			Rub("SoapTool", 2.5, "Foam6");
			Assert.False(Go("SoapTool").activeSelf);
			Assert.True(Go("ShowerTool").activeSelf);
			Assert.True(Ui.isToolFinished("SoapTool"));
			// Between shower drags the foam is out of reach.
			Assert.False(Go("Foam1").GetComponent<Collider2D>().enabled);

			Rub("ShowerTool", 1, "Foam1", "Foam2", "Foam3", "Foam4", "Foam5");
			Assert.False(Ui.isToolFinished("ShowerTool"));
			// Each shower stroke opens the drop under its foam, so after Foam5 only Drop1 to Drop5
			// can be reached.
			Assert.True(Go("Drop5").GetComponent<Collider2D>().enabled);
			Assert.False(Go("Drop6").GetComponent<Collider2D>().enabled);

			Rub("ShowerTool", 1, "Foam6");
			Assert.True(Ui.isToolFinished("ShowerTool"));
			// Washing the foam off destroys it, so the Foams parent ends up empty.
			Assert.Equal(0, Go("Foams").transform.childCount);
			Assert.True(Go("Drop6").GetComponent<Collider2D>().enabled);
		}

		[Fact]
		public void GemsStopAtTwentyAndLockedGemsOpenTheMiniShop()
		{
			OpenUnlocked();
			Rub("SoapTool", 2.5, "Foam1", "Foam2", "Foam3", "Foam4", "Foam5", "Foam6");
			Rub("ShowerTool", 1, "Foam1", "Foam2", "Foam3", "Foam4", "Foam5", "Foam6");
			Rub("TowelTool", 1, "Drop1", "Drop2", "Drop3", "Drop4", "Drop5", "Drop6");
			Rub("SwabTool", 0.5, "Wound1", "Wound2", "Wound3");
			Rub("CombTool", 2, "Messy1", "Messy2");
			Run("drag DiamondTool Wing", "wait 4");
			Transform gems = CureWingManager.Instance.pageViewController.accessoryContainer;
			Assert.Equal(1, gems.childCount);

			for (int i = 0; i < 18; i++)
			{
				// i % 6 + 1 cycles through Item_1 to Item_6 three times: 1 gem plus 18 clicks
				// gives 19.
				Run("click Item_" + (i % 6 + 1));
			}
			Assert.Equal(19, gems.childCount);
			// Cleared so that only the sounds from the next three clicks are counted.
			AudioSource.Played.Clear();
			Run("click Item_4", "click Item_5", "click Item_6", "wait 0.5");
			Assert.Equal(20, gems.childCount);
			// The first of the three clicks reaches the limit of 20; each of the other two plays
			// the error sound instead of adding a gem.
			Assert.Equal(2, AudioSource.Played.FindAll(name => name.EndsWith("UI/Error")).Count);

			// Item_7 is locked, so the click opens the mini shop and the gem count stays at 20.
			Run("click Item_7", "wait 1");
			Assert.NotNull(Go("MiniIapPopup(Clone)"));
			Assert.Equal(20, gems.childCount);
		}
	}
}
