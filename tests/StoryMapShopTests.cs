/*
 * End-to-end tests of the story, map, shop, level lock, rating, ad, ending, progress and capture
 * flows. Each test boots the player in-process through PlayerSession, drives it with text commands
 * (wait, click, drag, prefs, resume) and checks the printed output, objects found by path, and
 * prefs. State is set before the boot with SavedPrefs, or after it through static fields that a
 * later scene reads. Store and ad answers are faked through PluginManager test hooks. These act on
 * the running game, so they must come after Boot, and a following "wait" lets the game react
 * before the asserts.
 */
using System;
using NORTATRA;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
	/// <summary>The opening story, the map, shop, level lock, rating prompts, ads, ending story, progress popup,
	/// screen capture and the comm buttons.</summary>
	public class StoryMapShopTests : PlayerSession
	{
		/// <summary>
		/// Command that advances a story page; it goes between the narration waits.
		/// </summary>
		const string Next = "click Canvas/NextBtn";

		/// <summary>Home's Play, then the four story pages (narration 5.1, 8.1, 7.1, 7.2 s plus the 2 s fade).</summary>
		string PlayStory()
		{
			// Each page wait covers its narration plus the 2 s fade with slack, e.g. 8.1 + 2 =
			// 10.1 s under "wait 11". The final "wait 4" lets MapScene load.
			return Run("wait 7", "click Canvas/PlayBtn", "wait 3", "wait 8", Next, "wait 11", Next, "wait 10", Next, "wait 10", Next, "wait 4");
		}

		/// <summary>
		/// World objects such as map stops have no UI Graphic, so their colour is read from the
		/// SpriteRenderer instead.
		/// </summary>
		static Color ColorOf(string path)
		{
			return Go(path).GetComponent<Graphic>() != null ? Go(path).GetComponent<Graphic>().color : Go(path).GetComponent<SpriteRenderer>().color;
		}

		[Fact]
		public void OpeningStoryShowsFourPagesThenLoadsTheMap()
		{
			Boot("HomeScene");
			// The same commands as PlayStory minus the last Next and "wait 4", so the fourth page
			// is on screen and the map has not loaded yet.
			string pages = Run("wait 7", "click Canvas/PlayBtn", "wait 3", "wait 8", Next, "wait 11", Next, "wait 10", Next, "wait 10");
			Assert.Contains("Scene loaded: StoryScene", pages);
			Assert.DoesNotContain("MapScene", pages);
			Assert.Contains("Watch out, guys!", Go("Canvas/Text").GetComponent<Text>().text);
			string last = Run(Next, "wait 4");
			Assert.Contains("Scene loaded: MapScene", last);
			// Coming from the story, no interstitial is asked for.
			Assert.DoesNotContain("Ads:", pages + last);
			Assert.DoesNotContain("Error", pages + last);
		}

		[Fact]
		public void MapOpensSavedStopsRevealsTheNewOneAndTravelsToTheChosenLevel()
		{
			// The save says stop 3 is open and level 2 was played last; Boot() with no scene
			// starts on the launch screen, which "wait 9" lets finish.
			SavedPrefs("{\"ints\":{\"UnlockMapLevel\":3,\"CurrentLv\":2}}");
			Boot();
			Run("wait 9");
			// Level 2 was just finished: the map reveals level 3.
			BasePageManager.sharedData["UnlockedMap"] = 3;
			// sharedData is set before the story runs because the map scene, loaded at the story's
			// end, reads it then.
			string toMap = PlayStory();
			Assert.Contains("Scene loaded: MapScene", toMap);
			Vector3 sign = Go("Container/Sign").transform.position;
			// Only x and y are compared, so the sign's z plays no part.
			Assert.Equal(new Vector2(-4.25f, -0.6f), new Vector2(sign.x, sign.y));
			Assert.True(Go("lv3").GetComponent<Collider2D>().enabled);
			Assert.Equal(Color.white, ColorOf("lv3"));
			// lv4 lies beyond UnlockMapLevel 3, so its collider is off and the click below neither
			// moves the sign nor loads a scene.
			Assert.False(Go("lv4").GetComponent<Collider2D>().enabled);
			string locked = Run("click lv4", "wait 2");
			Assert.Equal(sign, Go("Container/Sign").transform.position);
			Assert.DoesNotContain("Scene loaded", locked);
			// After 0.6 s the sign is already travelling; the scene loads only later, and "prefs"
			// prints the saved CurrentLv.
			string go = Run("click lv3", "wait 0.6");
			Assert.NotEqual(sign, Go("Container/Sign").transform.position);
			go += Run("wait 3", "prefs");
			Assert.Contains("Scene loaded: Level3", go);
			Assert.Contains("CurrentLv = 3", go);
		}

		[Theory]
		[InlineData(1, 1, 1)]
		[InlineData(1, 4, 2)]
		[InlineData(5, 2, 4)]
		public void MapSignFollowsTheRoadStopByStopToTheChosenLevel(int current, int next, int stopAfterOneSecond)
		{
			// All seven stops are open, so any chosen level can be clicked.
			SavedPrefs("{\"ints\":{\"UnlockMapLevel\":7}}");
			Boot("EndingStoryScene");
			// Set after the boot but before the ending story hands over to the map, so the sign
			// starts at this stop.
			UnlockManager.currentLv = current;
			Run("wait 2", "click TelephoneClickZone", "wait 17");
			Run("click lv" + next, "wait 0.95");
			Vector3 stop = Go("lv" + stopAfterOneSecond).transform.position;
			Vector3 sign = Go("Container/Sign").transform.position;
			// The sign walks the road one stop at a time: from 1 to 4 it is near lv2 after about a
			// second, and from 5 to 2 it is near lv4; a target of 1 from 1 keeps it at lv1.
			Assert.True(Math.Abs(sign.x - stop.x) < 0.3f, sign + " vs " + stop);
			string load = Run("wait 3");
			Assert.Contains("Scene loaded: Level" + next, load);
			Assert.Equal(next, PlayerPrefs.GetInt("CurrentLv"));
		}

		/// <summary>A press goes to the topmost UI under it: the open shop's mask takes a tap on a stop and on the Home
		/// button below it; once the shop is closed the stop takes the tap.</summary>
		[Fact]
		public void OpenShopTakesThePressesMeantForTheMapBelowIt()
		{
			SavedPrefs("{\"ints\":{\"UnlockMapLevel\":3,\"CurrentLv\":2}}");
			Boot("MapScene");
			string covered = Run("wait 2", "click Canvas/StoreBtn", "wait 2", "click lv1", "click Canvas/HomeBtn", "wait 3");
			// The expected text ends at "/", so the press on the stop may be taken by any child of
			// the popup.
			Assert.Contains("the press on Container/RoadLvs/lv1 is taken by Canvas/IapPopUp(Clone)/", covered);
			Assert.Contains("the press on Canvas/HomeBtn is taken by Canvas/IapPopUp(Clone)/mask", covered);
			Assert.DoesNotContain("Scene loaded", covered);
			// Once the shop is closed, the same stop click loads its level.
			Assert.Contains("Scene loaded: Level1", Run("click btn_close", "wait 2", "click lv1", "wait 4"));
		}

		[Fact]
		public void ShopOpensFromTheMapGreysWhatIsOwnedAndCloses()
		{
			SavedPrefs("{\"ints\":{\"all_level\":1}}");
			Boot("MapScene");
			Run("wait 2", "click Canvas/StoreBtn", "wait 2");
			Assert.Equal(Color.gray, ColorOf("IapPopUp(Clone)/content/btn_all_level"));
			Run("click btn_close", "wait 2");
			// Closing destroys the popup rather than hiding it.
			Assert.Null(Go("IapPopUp(Clone)"));
		}

		[Theory]
		[InlineData(3, false, true)]
		[InlineData(2, false, false)]
		[InlineData(3, true, false)]
		public void MapAsksForARatingAfterEveryThirdLevelEntryUnlessRated(int entries, bool rated, bool asks)
		{
			if (rated)
			{
				SavedPrefs("{\"ints\":{\"rate_us\":1}}");
			}
			Boot("EndingStoryScene");
			// Set before the ending story returns to the map, which reads this count when it
			// opens.
			MapPageManager.lvInCount = entries;
			Run("wait 2", "click TelephoneClickZone", "wait 17");
			// Proves the map did load, so a missing prompt means it was not asked for, not that
			// the scene failed.
			Assert.NotNull(MapPageManager.Instance);
			Assert.Equal(asks, Go("RateUsWhy(Clone)") != null);
		}

		[Fact]
		public void ShopGreysOwnedItemsAndUnlocksOnlyWhenTheStoreReportsAPurchase()
		{
			SavedPrefs("{\"ints\":{\"all_content\":1}}");
			Boot("HomeScene");
			Run("wait 7", "click Canvas/StoreBtn", "wait 2");
			Assert.Equal(Color.gray, ColorOf("btn_all_content"));
			Assert.Equal(Color.white, ColorOf("btn_all_level"));
			// Each purchase raises a block layer until the store answers, and half a second after.
			string buy = Run("click btn_all_level", "wait 1", "click btn_full_version", "wait 1", "click btn_no_ads", "wait 1", "click btn_restore", "wait 1");
			// Without a store answer the purchase is reported as not paid, and nothing is written
			// to prefs.
			Assert.Contains("Store: purchase " + UnlockManager.all_level + " (Inapp): not paid", buy);
			Assert.Contains("Store: restore purchases", buy);
			Assert.DoesNotContain("all_level", Run("prefs"));
			bool levelsUnlocked = false;
			// The listener is added before the success is raised, so the unlock event cannot be
			// missed; "wait 1" lets the reaction run.
			Messenger.AddListener(GameManager.EVENT_UNLOCK_LEVEL, () => levelsUnlocked = true);
			PluginManager.Instance.TestRaisePurchaseSuccess(UnlockManager.all_level);
			Run("wait 1");
			Assert.True(levelsUnlocked);
			Assert.True(UnlockManager.instance.GetUnlockAllLevel());
			// Owning all levels opens every map stop, 7 in all.
			Assert.Equal(7, UnlockManager.instance.GetUnlockMapLevel());
			Assert.Equal(Color.gray, ColorOf("btn_all_level"));
			// The whole shop stays open for the other items.
			Assert.NotNull(Go("IapPopUp(Clone)"));
		}

		[Theory]
		[InlineData(false, "full_version", "full_version,all_content,all_level,no_ads", 7)]
		[InlineData(false, "all_content", "all_content", 1)]
		[InlineData(false, "all_level", "all_level", 7)]
		[InlineData(false, "no_ads", "no_ads", 1)]
		[InlineData(false, "unknown", "", 1)]
		[InlineData(true, "all_content,no_ads", "all_content,no_ads", 1)]
		[InlineData(true, "full_version,all_level", "full_version,all_content,all_level,no_ads", 7)]
		[InlineData(true, "", "", 1)]
		public void ShopPurchaseAndRestoreUnlockWhatTheStoreReports(bool restore, string ids, string owned, int mapLevels)
		{
			Boot("MapScene");
			Run("wait 2", "click Canvas/StoreBtn", "wait 2");
			// "".Split(',') returns one empty string, so an empty report is turned into an empty
			// array here.
			string[] list = ids.Length == 0 ? new string[0] : ids.Split(',');
			if (restore)
			{
				PluginManager.Instance.TestRaiseRestore(list);
			}
			else
			{
				// A purchase reports a single id, so only the first is used; "unknown" unlocks
				// nothing.
				PluginManager.Instance.TestRaisePurchaseSuccess(list[0]);
			}
			Run("wait 1");
			var unlocked = new System.Collections.Generic.List<string>();
			if (PlayerPrefs.GetInt("full_version", 0) == 1) unlocked.Add("full_version");
			if (UnlockManager.instance.GetUnlockAllContent()) unlocked.Add("all_content");
			if (UnlockManager.instance.GetUnlockAllLevel()) unlocked.Add("all_level");
			if (PluginManager.Instance.IsAdRemovedByIAP) unlocked.Add("no_ads");
			// The list is built in the order full_version, all_content, all_level, no_ads;
			// expected strings must follow that order.
			Assert.Equal(owned, string.Join(",", unlocked));
			Assert.Equal(mapLevels, UnlockManager.instance.GetUnlockMapLevel());
			// The last stop's collider is on exactly when all seven stops are open.
			Assert.Equal(mapLevels == 7, Go("lv7").GetComponent<Collider2D>().enabled);
		}

		[Fact]
		public void LevelLockOpensForAWatchedVideoForADay()
		{
			Boot("Level2");
			Run("wait 3");
			Assert.NotNull(Go("Canvas/SceneLocked(Clone)"));
			// The mini shop on a lock screen hides the all-content item.
			Assert.False(Go("MiniIapPopup(Clone)/content/btn_all_content").activeSelf);
			Assert.Contains("rewarded video: no ad (skipped)", Run("click btn_video", "wait 2"));
			// The skipped video pays nothing later.
			PluginManager.Instance.TestRaiseReward();
			Run("wait 3");
			Assert.NotNull(Go("Canvas/SceneLocked(Clone)"));
			PluginManager.Instance.TestAdReady = true;
			// With an ad ready, the same click plays the video and the raised reward opens the
			// level.
			Run("click btn_video");
			PluginManager.Instance.TestRaiseReward();
			Assert.Contains("ShowStartStory", Run("wait 3"));
			Assert.Null(Go("SceneLocked(Clone)"));
			Assert.Null(Go("MiniIapPopup(Clone)"));
			// The unlock is stored per scene name, so GetMapSceneUnlockStatus reports Level2 as
			// open.
			Assert.True(UnlockManager.instance.GetMapSceneUnlockStatus("Level2"));
		}

		[Fact]
		public void LevelLockOpensForAllLevelsAndItsMapButtonLoadsTheMap()
		{
			Boot("Level2");
			Run("wait 3");
			PluginManager.Instance.TestRaisePurchaseSuccess(UnlockManager.all_level);
			Assert.Contains("ShowStartStory", Run("wait 3"));
			Assert.Null(Go("SceneLocked(Clone)"));
			Assert.Null(Go("MiniIapPopup(Clone)"));
			// An empty save before the second boot brings the lock back, so its map button can be
			// reached once the mini shop is closed.
			SavedPrefs("{}");
			Boot("Level2");
			Assert.Contains("Scene loaded: MapScene", Run("wait 3", "click MiniIapPopup(Clone)/content/btn_close", "wait 2", "click SceneLocked(Clone)/MapBtn", "wait 3"));
		}

		[Theory]
		[InlineData(-1, false)]
		[InlineData(23.9, true)]
		[InlineData(24.1, false)]
		public void LevelUnlockStampCountsFor24Hours(double hoursAgo, bool open)
		{
			// The stamp is local time in ticks, hoursAgo back; -1 saves no stamp at all, which
			// keeps the level locked.
			long stamp = DateTime.Now.Ticks - TimeSpan.FromHours(hoursAgo).Ticks;
			// The stamp is stored as a string under the scene name. At 23.9 hours it still counts;
			// at 24.1 it has run out.
			SavedPrefs(hoursAgo < 0 ? "{}" : "{\"strings\":{\"Level2\":\"" + stamp + "\"}}");
			Boot("Level2");
			Assert.Equal(open, UnlockManager.instance.GetMapSceneUnlockStatus("Level2"));
			Assert.Equal(open, Run("wait 3").Contains("ShowStartStory"));
			Assert.Equal(!open, Go("SceneLocked(Clone)") != null);
		}

		[Theory]
		[InlineData(1, 0, 0, 0, true, true)]
		[InlineData(0, 1, 1, 0, false, true)]
		[InlineData(0, 1, 1, 1, true, true)]
		[InlineData(0, 1, 0, 1, false, false)]
		public void FullVersionIsItsPurchaseOrAllThreeAndEitherOpensTheLevels(int full, int content, int levels, int noAds, bool isFull, bool open)
		{
			Boot("MapScene");
			// Prefs are set after the boot, and the checks read them directly.
			PlayerPrefs.SetInt("full_version", full);
			PlayerPrefs.SetInt("all_content", content);
			PlayerPrefs.SetInt("all_level", levels);
			PluginManager.Instance.IsAdRemovedByIAP = noAds == 1;
			Assert.Equal(isFull, UnlockManager.instance.GetUnlockFullVersion());
			// Full version is its own purchase or all three of content, levels and no-ads. Level6
			// opens for either full version or all levels: content plus levels without no-ads is
			// not full but still opens, while content plus no-ads does neither.
			Assert.Equal(open, UnlockManager.instance.GetMapSceneUnlockStatus("Level6"));
		}

		[Fact]
		public void RatingPromptsOpenEachOtherRateAndRemember()
		{
			Boot("HomeScene");
			// The rate button opens RateUsWhy; its why button replaces it with Rateus.
			Run("wait 7", "click Canvas/RateUsBtn", "wait 1.5", "click RateUsWhy(Clone)/content/btn_why", "wait 1.5");
			Assert.Null(Go("RateUsWhy(Clone)"));
			// Cancel closes Rateus without opening the rating page and leaves the game unrated.
			Assert.DoesNotContain("rating page", Run("click Rateus(Clone)/content/btn_cancel", "wait 2.5"));
			Assert.Null(Go("Rateus(Clone)"));
			Assert.False(UnlockManager.instance.GetRateused());
			Run("click Canvas/RateUsBtn", "wait 1.5", "click RateUsWhy(Clone)/content/btn_why", "wait 1.5");
			Assert.Contains("Store: open the rating page", Run("click Rateus(Clone)/content/btn_ok", "wait 2.5"));
			Assert.True(UnlockManager.instance.GetRateused());
			// Clearing the flag shows that RateUsWhy's OK button goes straight to the rating page
			// and closes both prompts.
			PlayerPrefs.SetInt("rate_us", 0);
			Assert.Contains("Store: open the rating page", Run("click Canvas/RateUsBtn", "wait 1.5", "click RateUsWhy(Clone)/content/btn_ok", "wait 1"));
			Assert.Null(Go("RateUsWhy(Clone)"));
			Assert.Null(Go("Rateus(Clone)"));
			Assert.True(UnlockManager.instance.GetRateused());
		}

		[Fact]
		public void AdsAtLaunchOnResumeAndBeforeTheMapAskTheServiceAndPlayGoesOn()
		{
			Boot();
			string launch = Run("wait 9");
			// At launch a cross ad is asked for; with none available, loading is removed and the
			// launch background is gone.
			Assert.Contains("Ads: show Cross ad: no ad", launch);
			Assert.Contains("RemoveLoalding", launch);
			Assert.Null(Go("Canvas/Bg"));
			PlayStory();
			string resume = Run("resume");
			// On resume an interstitial is asked for; its failure removes the blocker.
			Assert.Contains("will show interstitial", resume);
			Assert.Contains("RemoveBlocker--AdsShowFailed", resume);
			Assert.Null(Go("AdBlocker(Clone)"));
		}

		[Theory]
		[InlineData("no ad")]
		[InlineData("ads removed")]
		[InlineData("shown and removed")]
		[InlineData("never shown")]
		public void AdBlockerBeforeHomeFromTheMap(string branch)
		{
			Boot("MapScene");
			// Only the two branches named as shown have an ad ready; "ads removed" stands for the
			// no-ads purchase.
			PluginManager.Instance.TestAdReady = branch == "shown and removed" || branch == "never shown";
			PluginManager.Instance.IsAdRemovedByIAP = branch == "ads removed";
			string load = Run("wait 2", "click Canvas/HomeBtn", "wait 2");
			Assert.Contains("Scene loaded: HomeScene", load);
			// A cross ad is asked for on the way home unless ads were bought away.
			Assert.Equal(branch != "ads removed", load.Contains("Ads: show Cross ad"));
			// With no ad ready, no blocker is raised and home goes on at once.
			if (!PluginManager.Instance.TestAdReady)
			{
				Assert.Null(Go("AdBlocker(Clone)"));
				Assert.Contains("comb1.0_home", load);
				return;
			}
			Assert.NotNull(Go("AdBlocker(Clone)"));
			Assert.DoesNotContain("comb1.0_home", load);
			if (branch == "never shown")
			{
				// When a ready ad never shows, the blocker is dropped by its time limit within 4.5
				// s.
				Assert.Contains("RemoveBlocker--overtime", Run("wait 4.5"));
				Assert.Null(Go("AdBlocker(Clone)"));
				// The ad still comes up late, and its close lets home go on.
				PluginManager.Instance.TestShowAd(AdType.Cross);
				PluginManager.Instance.TestRemoveAd(AdType.Cross);
				Assert.Contains("comb1.0_home", Run("wait 2"));
				return;
			}
			PluginManager.Instance.TestShowAd(AdType.Cross);
			// While the ad is up, the blocker stays past the 4.5 s limit.
			Run("wait 6");
			Assert.NotNull(Go("AdBlocker(Clone)"));
			PluginManager.Instance.TestRemoveAd(AdType.Cross);
			string after = Run("wait 2");
			Assert.Null(Go("AdBlocker(Clone)"));
			Assert.Contains("comb1.0_home", after);
			// An interstitial pauses the page until it is removed.
			PluginManager.Instance.TestShowAd(AdType.Interstitial);
			// Time.timeScale goes to 0 while the interstitial is up and back to 1 when it is
			// removed.
			Assert.Equal(0f, Time.timeScale);
			PluginManager.Instance.TestRemoveAd(AdType.Interstitial);
			Assert.Equal(1f, Time.timeScale);
		}

		[Fact]
		public void EndingStoryPlaysTheMessageTypesTwoLinesAndReturnsToTheMap()
		{
			Boot("EndingStoryScene");
			Run("wait 1", "click Canvas/Story1/TelephoneClickZone", "wait 1.5");
			Assert.True(Go("Canvas/Story1/Hand").activeSelf);
			Assert.False(Go("Canvas/Text").activeSelf);
			// The second tap hides the hand and starts the message, which is typed a letter at a
			// time.
			Run("click Canvas/Story1/TelephoneClickZone", "wait 7.5");
			Assert.False(Go("Canvas/Story1/Hand").activeSelf);
			string typing = Go("Canvas/Text").GetComponent<Text>().text;
			Assert.StartsWith("What?", typing);
			// After 7.5 s only part of the first line is typed.
			Assert.NotEqual("What? Who send this to me? William’s girlfriend? Who is she?", typing);
			string end = Run("wait 6");
			Assert.StartsWith("Stay tuned", Go("Canvas/Text").GetComponent<Text>().text);
			end += Run("wait 3");
			Assert.Contains("Scene loaded: MapScene", end);
			Assert.DoesNotContain("Error", end);
		}

		/// <summary>The progress popup over Level1, its first two tools done: the seven tools (icons by their first
		/// letters), the two ticks, the unused slots hidden.</summary>
		[Fact]
		public void ProgressPopupListsTheLevelToolsAndTicksTheDoneOnes()
		{
			Boot("Level1");
			// Three sandpaper drags and one clean drag finish Level1's first two tools.
			string shown = Run("wait 6", "click NextBtn", "wait 5", "drag SandpaperTool Dirt1", "wait 1", "drag SandpaperTool Dirt2",
				"wait 1", "drag SandpaperTool Dirt3", "wait 1", "drag CleanTool Necklace", "wait 3");
			// The popup is shown directly, not through a button.
			BasePopUp.Show<ProgressPopup>(FileUtil.pathPrex + "ProgressPopup");
			shown += Run("wait 2.5");
			Assert.DoesNotContain("Error", shown);
			for (int i = 0; i < 7; i++)
			{
				// Each slot's icon sprite is "tool" plus that slot's letter in the string, e.g.
				// slot 1 expects "toolS".
				Assert.Equal("tool" + "SCTCSGC"[i], Go("Content/Tool" + (i + 1) + "/IconTool").GetComponent<Image>().sprite.name);
				// Done ticks are scaled to one for the first two slots and to zero for the rest.
				Assert.Equal(i < 2 ? Vector3.one : Vector3.zero, Go("Content/Tool" + (i + 1) + "/IconDone").transform.localScale);
			}
			Assert.False(Go("Content/Tool8").activeSelf);
		}

		/// <summary>The capture: none without a target (its percentage then 1), each object's layer back after it,
		/// every output showing the latest capture and the one before freed.</summary>
		[Fact]
		public void ScreenCaptureRectCapturesItsRectOnTheRenderer()
		{
			Boot("MapScene");
			// The capture is built on fresh objects in the map; Mark is a child of lv1 on layer 5,
			// to check that each object's own layer comes back.
			ScreenCaptureRect capture = new GameObject("Capture").AddComponent<ScreenCaptureRect>();
			capture.renderCamera = Camera.main;
			capture.outPutSprite = new GameObject("Out").AddComponent<SpriteRenderer>();
			capture.outPutSprites = new[] { new GameObject("Outs").AddComponent<SpriteRenderer>() };
			GameObject mark = new GameObject("Mark");
			mark.transform.SetParent(Go("lv1").transform);
			mark.layer = 5;
			Run("wait 0.1");
			// With no target, Capture returns null and the percentage reads 1.
			Assert.Null(capture.Capture());
			Assert.Equal(1f, capture.CaculateTransparentPercent("stain"));
			capture.AddCaptureTarget(Go("lv1").transform);
			// Passing true with a file name saves the shot under Application.persistentDataPath.
			Texture2D shot = capture.Capture(true, "shot.png");
			Assert.Equal(50, shot.width);
			Assert.Equal(50, shot.height);
			Assert.True(System.IO.File.Exists(Application.persistentDataPath + "/shot.png"));
			Assert.NotNull(capture.outPutSprite.sprite);
			Assert.Equal(0, Go("lv1").layer);
			Assert.Equal(5, mark.layer);
			Vector3 scale = capture.outPutSprite.transform.localScale;
			// The expected x scale is 17.78 * 100 / 1280 ≈ 1.389, compared to 2 decimals.
			Assert.Equal(17.78f * 100 / 1280, scale.x, 2);
			Sprite first = capture.outPutSprite.sprite;
			Texture2D second = capture.Capture();
			// A second capture keeps the output's scale.
			Assert.Equal(scale, capture.outPutSprite.transform.localScale);
			// Every output shows the new capture; the old one's texture and sprites are freed.
			Assert.Same(second, capture.outPutSprites[0].sprite.texture);
			// Unity's == null is true for destroyed objects, so this shows the first texture and
			// sprite were destroyed.
			Assert.True(shot == null && first == null);
			Assert.Equal(1f, capture.CaculateTransparentPercent("stain"));
		}

		[Theory]
		[InlineData("Home", "HomeScene")]
		[InlineData("Map", "MapScene")]
		[InlineData("Store", null)]
		public void CommButtonsGoHomeToTheMapOrOpenTheShop(string button, string scene)
		{
			Boot("MapScene");
			// The controller is attached under Canvas and called directly after a one-second
			// settle.
			CommButtonController comm = new GameObject("Comm").AddComponent<CommButtonController>();
			comm.transform.SetParent(Go("Canvas").transform);
			Run("wait 1");
			if (button == "Home") comm.OnClickHomeBtn();
			if (button == "Map") comm.OnClickMapBtn();
			if (button == "Store") comm.OnClickStroe();
			Run("wait 2");
			Assert.Equal(scene == null, Go("Canvas/IapPopUp(Clone)") != null);
			// Map from the map reloads MapScene, so the name alone cannot tell a reload from
			// staying put; the next check on Comm does.
			Assert.Equal(scene ?? "MapScene", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
			// A scene load destroys Comm, while the Store button leaves it in place.
			Assert.Equal(scene != null, Go("Comm") == null);
		}
	}
}
