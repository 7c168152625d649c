using System;
using System.Reflection;
using NORTATRA;
using Player;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
	/// <summary>Level1 (the necklace) and Level2 (ready for school) played through, their buttons, locked
	/// icons and the level lock, and the rules they rest on.</summary>
	public class Level1And2Tests : PlayerSession
	{
		/// <summary>Haley's line, then Next; the first bar is in after her exit and the bar's intro.</summary>
		const string Story1 = "wait 6|click NextBtn|wait 5";
		const string Story2 = "wait 7|click NextBtn|wait 5";

		/// <summary>Level 1 from the story to the chain's icon bar.</summary>
		const string ToChainBar = Story1 +
			"|drag SandpaperTool Dirt1|wait 1|drag SandpaperTool Dirt2|wait 1|drag SandpaperTool Dirt3|wait 1" +
			"|drag CleanTool Necklace|wait 3|drag TowelTool Drop1|wait 1|drag TowelTool Drop2|wait 1" +
			"|drag TowelTool Drop3|wait 1|drag TowelTool Drop4|wait 1|drag ChainTool Necklace|wait 4";

		/// <summary>Level 2 from the story to the shower (tweezers, needle and cleanser done).</summary>
		const string ToShower = Story2 +
			"|drag TweezersTool Plate|wait 2|drag TweezersTool Plate|wait 2|drag TweezersTool Plate|wait 2|drag TweezersTool Plate|wait 2" +
			"|drag NeedleTool Pimple1|wait 1|drag NeedleTool Pimple2|wait 1|drag NeedleTool Pimple3|wait 1" +
			"|drag NeedleTool Pimple4|wait 1|drag NeedleTool Pimple5|wait 1" +
			"|drag CleanserTool Foam|wait 2";

		/// <summary>Level 2 from the story to the towel's end (five tools done, the makeup opened).</summary>
		const string ToMakeup = ToShower + "|drag ShowerTool Foam|wait 2" +
			"|drag TowelTool Drop1|wait 1|drag TowelTool Drop2|wait 1|drag TowelTool Drop3|wait 1";

		string Play(string script)
		{
			return Run(script.Split('|'));
		}

		/// <summary>Level 2's video unlock saved now, as the lock's reward saves it.</summary>
		void SaveLevel2Unlock()
		{
			SavedPrefs("{\"strings\":{\"Level2\":\"" + DateTime.Now.Ticks + "\"}}");
		}

		[Fact]
		public void Level1PlayedThroughUnlocksLevel2AndLoadsTheMap()
		{
			Boot("Level1");
			Assert.Equal(Color.grey, Go("Circle/Dot6").GetComponent<Image>().color);
			string output = Play(ToChainBar + "|click ChainIconsBar/Icon2|click DoneBtn|wait 3" +
				"|drag ShapeTool Necklace|wait 4|click ShapeIconsBar/Icon2|click DoneBtn|wait 3" +
				"|drag GemTool Necklace|wait 4|click GemIconsBar/Icon1|click DoneBtn|wait 3");
			foreach (string tool in new[] { "SandpaperTool", "CleanTool", "TowelTool", "ChainTool", "ShapeTool", "GemTool" })
			{
				Assert.Contains("toolDone------>" + tool, output);
			}
			// Six done open the last tool.
			Assert.True(Go("ClothesTool").GetComponent<Image>().raycastTarget);
			Assert.Equal(Color.white, Go("ClothesTool/Image").GetComponent<Image>().color);
			Assert.Equal(Color.white, Go("Circle/Dot6").GetComponent<Image>().color);
			Assert.Equal(1, PlayerPrefs.GetInt("UnlockMapLevel", 1));
			string end = Play("drag ClothesTool Necklace|wait 6");
			Assert.Contains("Scene loaded: MapScene", end);
			Assert.Equal(2, PlayerPrefs.GetInt("UnlockMapLevel", 1));
			Assert.DoesNotContain("Error", output + end);
			Assert.DoesNotContain("Exception", output + end);
		}

		[Fact]
		public void Level1MapButtonAsksFirstAndStoreOpensTheShop()
		{
			Boot("Level1");
			string output = Play(Story1 + "|click Top_Anchor/StoreBtn|wait 1");
			Assert.NotNull(Go("Canvas/IapPopUp(Clone)"));
			output += Play("click IapPopUp(Clone)/content/btn_close|wait 2|click Top_Anchor/MapBtn|wait 1");
			Assert.NotNull(Go("Canvas/ConfirmPopUp(Clone)"));
			output += Play("click BtnNo|wait 3");
			Assert.DoesNotContain("Scene loaded: MapScene", output);
			output += Play("click Top_Anchor/MapBtn|wait 1|click BtnYes|wait 3");
			Assert.Contains("Scene loaded: MapScene", output);
			Assert.DoesNotContain("Error", output);
		}

		/// <summary>The greyed last tool takes no touch: its picture lets the press through, so it is not done.</summary>
		[Fact]
		public void GreyedToolDraggedFirstIsRefused()
		{
			Boot("Level1");
			string output = Play(Story1 + "|drag ClothesTool Necklace|wait 2");
			Assert.Contains("the press on Canvas/Left_Anchor/FirstBar/Tools/ClothesTool meets no UI that takes it", output);
			Assert.DoesNotContain("toolDone------>ClothesTool", output);
		}

		/// <summary>Tools over a dirt spot that lies on the necklace: a stay tool is placed on its target, though
		/// the necklace is hovered first; with sorting, the sandpaper takes the spot of larger world z.</summary>
		[Fact]
		public void CollisionToolsTakeTheTargetTheyOverlap()
		{
			Boot("Level1");
			Play(Story1);
			GameObject go = Build.Ui("StayTool", Go("SandpaperTool").transform.parent.gameObject, 130, 240, 110, 90);
			go.AddComponent<UGUIDrag>();
			CollisionStayTool stay = go.AddComponent<CollisionStayTool>();
			stay.colliders = new Collider2D[] { Go("Dirt3").GetComponent<Collider2D>() };
			int stays = 0;
			stay.onStayCollisionEvt.AddListener(() => stays++);
			Run("wait 0.1", "drag StayTool Dirt3 2");
			Assert.True(stays > 0);
			// Dirt2 lies on Dirt1, both under a container moved back; Dirt1 is further back in the world.
			Go("SandpaperTool").GetComponent<CollisionTriggerTool>().isCollidersSort = true;
			Go("Dirt").transform.position += new Vector3(0, 0, -1);
			Go("Dirt1").transform.localPosition += new Vector3(0, 0, 0.5f);
			Go("Dirt2").transform.position = Go("Dirt1").transform.position + new Vector3(0, 0, -0.3f);
			Run("drag SandpaperTool Dirt1");
			Assert.True(Go("Dirt1") == null);
			Assert.NotNull(Go("Dirt2"));
		}

		[Fact]
		public void Level2PassedByTheLocksRewardPlayedThroughUnlocksLevel3()
		{
			// The mini shop closes, then the lock fades away.
			string output = OpenThroughLock("Level2", 3);
			Assert.Null(Go("Canvas/SceneLocked(Clone)"));
			output += Play(ToMakeup + "|drag MakeupTool Face 0|wait 1");
			// One touch paints a little of the face: the bar moves partway.
			Assert.DoesNotContain("toolDone------>MakeupTool", output);
			Assert.InRange(Go("ProgressSlider").GetComponent<Slider>().value, 0.01f, 0.5f);
			output += Play("drag MakeupTool Eyes/Left,Eyes/Right,Cheeks/Right,Cheeks/Left,Lips/Left,Lips/Right|wait 2");
			foreach (string tool in new[] { "TweezersTool", "NeedleTool", "CleanserTool", "ShowerTool", "TowelTool", "MakeupTool" })
			{
				Assert.Contains("toolDone------>" + tool, output);
			}
			Assert.True(Go("ClothesTool").GetComponent<Image>().raycastTarget);
			string end = Play("drag ClothesTool Harley|wait 1");
			Assert.True(Go("slots/clothing1/clothing2").activeSelf);
			Assert.Equal(0, Go("slots/bowknot").GetComponent<Bones2D.Slot>().displayIndex);
			end += Play("wait 6");
			Assert.Contains("Scene loaded: MapScene", end);
			Assert.Equal(3, PlayerPrefs.GetInt("UnlockMapLevel", 1));
			Assert.DoesNotContain("Error", output + end);
			Assert.DoesNotContain("Exception", output + end);
		}

		[Fact]
		public void LockedIconsOpenTheMiniShopAndTheAllContentPurchaseUnlocksThem()
		{
			Boot("Level1");
			Play(ToChainBar);
			Run("click ChainIconsBar/Icon3", "wait 1");
			Assert.NotNull(Go("Canvas/MiniIapPopup(Clone)"));
			Assert.True(Go("ChainIconsBar/Icon3/Lock").activeSelf);
			PluginManager.Instance.TestRaisePurchaseSuccess(UnlockManager.all_content);
			Run("wait 2");
			foreach (string icon in new[] { "ChainIconsBar/Icon3", "ChainIconsBar/Icon4" })
			{
				Assert.False(Go(icon + "/Lock").activeSelf);
			}
			// The purchase closes the mini shop.
			Assert.Null(Go("Canvas/MiniIapPopup(Clone)"));
			string output = Run("click ChainIconsBar/Icon4", "wait 1");
			Assert.Equal("chain4", Go("Necklace/Chain").GetComponent<SpriteRenderer>().sprite.name);
			Assert.DoesNotContain("Error", output);
		}

		[Fact]
		public void LockedToolOpensTheMiniShopAndTheAllLevelsPurchaseUnlocksIt()
		{
			Boot("Level1");
			GameObject sandpaper = Go("SandpaperTool");
			BaseTool tool = UnityEngine.Object.Instantiate(sandpaper.GetComponent<BaseTool>());
			tool.transform.SetParent(sandpaper.transform.parent, false);
			tool.name = "LockedTool";
			tool.lockType = BaseTool.LockType.IAP;
			Play(Story1 + "|click LockedTool|wait 1");
			Assert.False(tool.drager.enabled);
			Assert.NotNull(Go("Canvas/MiniIapPopup(Clone)"));
			PluginManager.Instance.TestRaisePurchaseSuccess(UnlockManager.all_level);
			Run("wait 2");
			Assert.True(tool.drager.enabled);
			Assert.Null(Go("Canvas/MiniIapPopup(Clone)"));
		}

		/// <summary>LevelUIController: a name counts once; the last tool ends the level two seconds later, saving
		/// the next map level only when it is higher than the saved one.</summary>
		[Theory]
		[InlineData(1, 2)]
		[InlineData(5, 5)]
		public void ToolsCountOnceAndTheLastEndsTheLevel(int saved, int expected)
		{
			SavedPrefs("{\"ints\":{\"UnlockMapLevel\":" + saved + "}}");
			Boot("Level1");
			Run("wait 1");
			LevelUIController ui = Go("LevelUI").GetComponent<LevelUIController>();
			Assert.Equal(7, ui.toolsCount);
			for (int i = 0; i < 6; i++)
			{
				Messenger.DispatchEvent<string>("event_tool_done", ui.tools[i].name);
				Messenger.DispatchEvent<string>("event_tool_done", ui.tools[i].name);
			}
			Assert.Equal(6, ui.toolsFinishedCount);
			Assert.True(ui.isToolFinished("GemTool"));
			Assert.False(ui.isToolFinished("ClothesTool"));
			Assert.DoesNotContain("MapScene", Run("wait 4"));
			Messenger.DispatchEvent<string>("event_tool_done", "ClothesTool");
			Run("wait 1.9");
			Assert.Equal(saved, PlayerPrefs.GetInt("UnlockMapLevel", 1));
			Assert.Contains("Scene loaded: MapScene", Run("wait 4"));
			Assert.Equal(expected, PlayerPrefs.GetInt("UnlockMapLevel", 1));
		}

		/// <summary>The tweezers: a piece let go before the plate goes back to the brow; one taken to the plate
		/// stays off; four on the plate finish the tool.</summary>
		[Fact]
		public void TweezersPutBackAPieceDroppedBeforeThePlate()
		{
			SaveLevel2Unlock();
			Boot("Level2");
			Play(Story2 + "|drag TweezersTool Brow1|wait 2");
			Collider2D first = Go("Brow/Brow1").GetComponent<Collider2D>();
			Assert.True(first.enabled);
			Assert.Equal(Vector2.one, (Vector2)first.transform.localScale);
			string output = Play("drag TweezersTool Plate|wait 2");
			Assert.False(first.enabled);
			Assert.Equal(Vector2.zero, (Vector2)first.transform.localScale);
			Assert.False(Go("Plate").activeSelf);
			Assert.DoesNotContain("toolDone", output);
			output += Play("drag TweezersTool Plate|wait 2|drag TweezersTool Plate|wait 2|drag TweezersTool Plate|wait 2");
			Assert.Contains("toolDone------>TweezersTool", output);
			Assert.False(Go("TweezersTool").GetComponent<Image>().raycastTarget);
		}

		/// <summary>The cleanser's foam on a zone of ten points: blobs only within reach of the points, the finish
		/// once, when 90% are covered, not again on the blob after; the shower's wipe clears only the blobs within
		/// its radius.</summary>
		[Fact]
		public void FoamFinishesOnceAtFullCoverAndIsClearedOnlyWithinTheRadius()
		{
			SaveLevel2Unlock();
			Boot("Level2");
			Play(Story2);
			FoamToolNoHand cleanser = Go("CleanserTool").GetComponent<FoamToolNoHand>();
			for (int i = 0; i < 6; i++)
			{
				cleanser.checkData.checkPoints.Add(new Vector2(0.01f * i, 0));
			}
			int finished = 0;
			cleanser.onFoamToolFinish.AddListener(() => finished++);
			Vector3 centre = Go("Character/Foam").transform.position;
			cleanser.AddFoam(centre + new Vector3(3, 0, 0));
			Assert.True(cleanser.isCleared());
			cleanser.AddFoam(centre);
			Assert.Equal(1, finished);
			Assert.Equal(10, Go("Character/Foam").transform.childCount);
			cleanser.RemoveFoam(centre + new Vector3(1, 0, 0), 0.3f);
			Assert.False(cleanser.isCleared());
			cleanser.RemoveFoam(centre, 0.3f);
			Assert.True(cleanser.isCleared());
		}

		/// <summary>The shower finishes once, when every foam zone the level lists is clear: with none listed the first
		/// wash finishes it, with two (the second already clean) it finishes once, with one "fresh".</summary>
		[Theory]
		[InlineData(0)]
		[InlineData(2)]
		public void ShowerFinishesOnceWhateverTheFoamZones(int zones)
		{
			SaveLevel2Unlock();
			Boot("Level2");
			FoamToolNoHand cleanser = Go("CleanserTool").GetComponent<FoamToolNoHand>();
			Go("MakeupView").GetComponent<MakeupForSchoolController>().foamTools =
				zones == 0 ? new FoamToolNoHand[0] : new[] { cleanser, UnityEngine.Object.Instantiate(cleanser) };
			Play(ToShower);
			AudioSource.Played.Clear();
			string output = Play("drag ShowerTool Foam|wait 2");
			Assert.Contains("toolDone------>ShowerTool", output);
			Assert.Single(AudioSource.Played.FindAll(name => name.EndsWith("Voice/Level2/fresh")));
			Assert.True(Go("TowelTool").activeSelf);
			Assert.DoesNotContain("Exception", output);
		}

		/// <summary>A brush in hand mode: tapped, its hand paints the lips while the mouse is held and moved over them.</summary>
		[Fact]
		public void HandBrushPaintsWhereTheMouseMoves()
		{
			SaveLevel2Unlock();
			Boot("Level2");
			Play(Story2);
			GameObject go = Build.Ui("HandBrush", Go("MakeupTool").transform.parent.gameObject, 130, -120, 110, 90);
			MultiScribbleTool brush = go.AddComponent<MultiScribbleTool>();
			brush.hand = Build.Ui("Hand", Go("Canvas"), 0, 0, 50, 50).GetComponent<Image>();
			RenderTexturePainter lips = Go("Makeup/Lips").GetComponent<RenderTexturePainter>();
			brush.painterCanvas = new[] { lips };
			string output = Run("wait 0.1", "click HandBrush", "drag Lips/Left Lips/Right 0.2");
			float[] mask = (float[])typeof(RenderTexturePainter).GetField("m_mask", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(lips);
			Assert.Contains(mask ?? new float[0], a => a > 0);
			Assert.DoesNotContain("Exception", output);
		}

		/// <summary>The makeup: the bar follows the face canvas's progress over completeRate; the third region
		/// done fills it and finishes the tool.</summary>
		[Fact]
		public void MakeupBarFollowsTheFaceAndTheThirdRegionFinishes()
		{
			SaveLevel2Unlock();
			Boot("Level2");
			Play(Story2);
			MakeupForSchoolController ctrl = Go("MakeupView").GetComponent<MakeupForSchoolController>();
			MultiScribbleTool brush = Go("MakeupTool").GetComponent<MultiScribbleTool>();
			ctrl.OnMakeupToolBeginDrag(brush);
			Assert.True(ctrl.progressSlider.gameObject.activeSelf);
			PaintCompleteChecker face = brush.painterCanvas[3].GetComponent<PaintCompleteChecker>();
			face.Drawing(Camera.main.WorldToScreenPoint(face.transform.position + new Vector3(0.2f, 0.2f, 0)), null, false);
			ctrl.OnMakeupToolDrag(brush);
			Assert.Equal(face.Progress / brush.completeRate, ctrl.progressSlider.value, 3);
			Assert.InRange(ctrl.progressSlider.value, 0.01f, 0.99f);
			LevelUIController ui = Go("LevelUI").GetComponent<LevelUIController>();
			ctrl.OnMakeupToolScribbleFinsh(brush);
			ctrl.OnMakeupToolScribbleFinsh(brush);
			Assert.False(ui.isToolFinished("MakeupTool"));
			ctrl.OnMakeupToolScribbleFinsh(brush);
			Assert.True(ui.isToolFinished("MakeupTool"));
			Assert.Equal(1f, ctrl.progressSlider.value);
			Run("wait 1");
			Assert.False(ctrl.progressSlider.gameObject.activeSelf);
		}
	}
}
