/*
 * Drives the launch and home screens through PlayerSession's Boot and Run, checking the printed
 * output, the objects left in the scene and the saved prefs.
 */
using NORTATRA;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>Launch, the home screen and the progress reset, played from the launch screen.</summary>
	public class LaunchHomeTests : PlayerSession
	{
		[Fact]
		public void LaunchReportsTheScreenLoadsHomeAndRemovesTheLaunchScreen()
		{
			// Ten seconds let the launch screen report the screen, load HomeScene and clear its
			// static reference and its background.
			string output = Boot() + Run("wait 10");
			Assert.Contains("Screen: comb1.0_studio", output);
			Assert.Contains("Scene loaded: HomeScene", output);
			Assert.Null(LaunchPageController.launch);
			Assert.Null(Go("Canvas/Bg"));
		}

		[Fact]
		public void HomeButtonsPrivacyLogoQuitDialogAndPlay()
		{
			Boot();
			Run("wait 17");
			Assert.Contains("Application.OpenURL: https://", Run("click Canvas/PrivacyBtn"));

			Transform logo = GameObject.Find("Canvas/Logo").transform;
			// The tap grows the logo past 0.36 within 0.2 seconds; a second later it is back at
			// 0.3, to three places.
			Run("click Canvas/LogoClickZone", "wait 0.2");
			Assert.True(logo.localScale.x > 0.36f);
			Run("wait 1");
			Assert.Equal(0.3f, logo.localScale.x, 3);

			// Each Escape opens a fresh confirm dialog: No keeps the game running, Yes prints the
			// quit.
			Run("key Escape", "wait 2");
			string no = Run("click ConfirmPopUp(Clone)/Container/BtnNo", "wait 2");
			Assert.DoesNotContain("quit", no);
			Run("key Escape", "wait 2");
			Assert.Contains("Device: quit the game", Run("click ConfirmPopUp(Clone)/Container/BtnYes", "wait 2"));

			Assert.Contains("Scene loaded: StoryScene", Run("click Canvas/PlayBtn", "wait 3"));
		}

		[Theory]
		[InlineData("BtnYes", 1)]
		[InlineData("BtnNo", 3)]
		public void ResetAsksAndOnlyYesSetsTheMapBackToLevelOne(string answer, int level)
		{
			// Saved at 3, so Yes shows as a drop to 1 in all three values and No as all three
			// staying 3.
			SavedPrefs("{\"ints\":{\"UnlockMapLevel\":3,\"CurrentLv\":3}}");
			Boot();
			Run("wait 17", "click Canvas/ResetBtn", "wait 2", "click ConfirmPopUp(Clone)/Container/" + answer, "wait 2");
			Assert.Equal(level, PlayerPrefs.GetInt("UnlockMapLevel"));
			Assert.Equal(level, PlayerPrefs.GetInt("CurrentLv"));
			Assert.Equal(level, UnlockManager.currentLv);
		}
	}
}
